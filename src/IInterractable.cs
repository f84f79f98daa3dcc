/// <summary>
/// Something the player can use when it is within the interaction radius.
/// </summary>
public interface IInterractable
{
    void Interract();
}
