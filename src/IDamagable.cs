/// <summary>
/// Something that Health_Script tells when its health reaches zero.
/// </summary>
public interface IDamagable
{
    void Defeated();
}
