/*
 * Drives the player from the "Player" input map. Update polls movement and a look direction, taken
 * from the gamepad right stick when it is actuated and otherwise from the mouse relative to the
 * body. Update sets velocity and animator parameters unless an attack or block lockout is running.
 * Attack, block and interact are event callbacks added in OnEnable and removed in OnDisable.
 * nextAttackTime is shared by attack and block, so each locks out the other and also freezes
 * movement. Defeated pauses time and shows the game-over screen.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerController_Script : MonoBehaviour, IDamagable
{
    [SerializeField] private InputActionAsset inputActions;
    [SerializeField] private Camera mainCamera;
    [SerializeField] private float moveSpeed = 5f;

    private Rigidbody2D rb;
    private InputActionMap playerActions;
    private InputAction moveAction;
    private InputAction lookAction;
    private InputAction attackAction;
    private InputAction blockAction;
    private InputAction interractAction;
    [SerializeField] float interractRadius;
    [SerializeField] private LayerMask interractionMask;

    private Attack_script attack_Script;
    [SerializeField] private GameObject gameOverScreen;

    private Vector2 moveInput;
    private Vector2 lookDirection;
    private float nextAttackTime;
    private float attackCooldown;
    private bool lookingRight;

    private Animator animator;
    private const string _horizontal_anim = "Horizontal";
    private const string _vertical_anim = "Vertical";
    private const string _lastHorizontal_anim = "LastHorizontal";
    private const string _lastVertical_anim = "LastVertical";

    Health_Script health_Script;

    public void Defeated()
    {
        // With timeScale 0, Time.deltaTime becomes 0, which the attack and block callbacks check
        // so that they ignore input while paused.
        Time.timeScale = 0f;
        gameOverScreen.SetActive(true);
    }

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        attack_Script = GetComponent<Attack_script>();
        animator = GetComponent<Animator>();
        health_Script = GetComponent<Health_Script>();

        // Falls back to the camera tagged MainCamera when none is assigned.
        mainCamera = mainCamera != null ? mainCamera : Camera.main;

        if (inputActions == null)
        {
            Debug.LogError("Player input actions are not assigned.", this);
            enabled = false;
            return;
        }

        // Passing true makes a missing map or action throw here rather than fail later.
        playerActions = inputActions.FindActionMap("Player", true);
        moveAction = playerActions.FindAction("Move", true);
        lookAction = playerActions.FindAction("Look", true);
        attackAction = playerActions.FindAction("Attack", true);
        interractAction = playerActions.FindAction("Interact", true);
        blockAction = playerActions.FindAction("Block", true);
    }

    private void OnEnable()
    {
        // Awake may return before the map is found. Handlers are added on every enable, since
        // OnDisable removes them.
        if (playerActions == null)
        {
            return;
        }
        playerActions.Enable();
        attackAction.started += Attack;
        attackAction.canceled += CancelAttack;
        interractAction.started += StartInterraction;
        interractAction.canceled += StopInterraction;
        blockAction.started += TryBlock;
    }

    private void OnDisable()
    {
        playerActions?.Disable();
        moveInput = Vector2.zero;
        if (rb != null)
        {
            // Zeroing velocity keeps the body from sliding while input is disabled.
            rb.linearVelocity = Vector2.zero;
        }
        attackAction.started -= Attack;
        attackAction.canceled -= CancelAttack;
        attackAction.Disable();
        interractAction.started -= StartInterraction;
        interractAction.canceled -= StopInterraction;
        interractAction.Disable();
        blockAction.started -= TryBlock;
        blockAction.Disable();
    }
    private void Start()
    {
        // The cooldown is read once here, so later changes to the inventory value do not change
        // the lockout length in this script.
        attackCooldown = PlayerInventory_Script.Inventory.attackCooldown;
    }

    void Update()
    {
        moveInput = moveAction.ReadValue<Vector2>();
        // An actuated right stick takes priority over the mouse.
        if (Gamepad.current != null && Gamepad.current.rightStick.IsActuated())
        {
            lookDirection = lookAction.ReadValue<Vector2>();
        }
        else if (mainCamera != null && Mouse.current != null)
        {
            Vector3 mouseWorld = mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            // Gives the world-space offset from the body to the cursor.
            lookDirection = (Vector2)mouseWorld - rb.position;
        }


        // During a lockout, velocity is left at the zero set by Attack or TryBlock, so the player
        // stands still.
        if (Time.time >= nextAttackTime)
        {
            animator.SetFloat(_horizontal_anim, moveInput.x);
            animator.SetFloat(_vertical_anim, moveInput.y);
            rb.linearVelocity = moveInput * moveSpeed;
            // The last-direction parameters change only on nonzero input, so an idle player keeps
            // facing its last move direction.
            if (moveInput != Vector2.zero)
            {
                animator.SetFloat(_lastHorizontal_anim, moveInput.x);
                animator.SetFloat(_lastVertical_anim, moveInput.y);
            }

        }

    }
    void Flip()
    {
        lookingRight = !lookingRight;
        // Turning 180 degrees about Y mirrors the sprite; lookingRight records which way it faces.
        transform.rotation *= Quaternion.Euler(0, 180, 0);
    }
    void TryBlock(InputAction.CallbackContext context)
    {
        if (Time.deltaTime == 0) { return; }
        if (Time.time < nextAttackTime)
        {
            return;
        }

        // At time 10 with blockTime 0.5, actions are locked until 10.5, matching the length of
        // Health_Script's block.
        nextAttackTime = Time.time + health_Script.blockTime;
        rb.linearVelocity = Vector2.zero;
        if (Time.deltaTime == 0) { return; }
        health_Script.Block();


    }
    void Attack(InputAction.CallbackContext context)
    {
        if (Time.deltaTime == 0) { return; }
        if (Time.time < nextAttackTime)
        {
            return;
        }

        // At time 10 with a 0.4 cooldown, the next attack or block is accepted from 10.4.
        nextAttackTime = Time.time + attackCooldown;
        rb.linearVelocity = Vector2.zero;
        attack_Script.Attack();
    }
    void CancelAttack(InputAction.CallbackContext context) 
    {
        Debug.Log("cancelAttack");
        
    }
    void StartInterraction(InputAction.CallbackContext context)
    {
        Debug.Log("interract");
        // Every IInterractable component on every collider within interractRadius on
        // interractionMask is triggered.
        Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, interractRadius, interractionMask);
        foreach (Collider2D hit in hits)
        {
            MonoBehaviour[] components = hit.GetComponents<MonoBehaviour>();
            for (int i = 0; i < components.Length; i++)
            {
                if (components[i] is IInterractable)
                {
                    (components[i] as IInterractable).Interract();
                }
            }
        }
    }
    void StopInterraction(InputAction.CallbackContext context)
    {
        Debug.Log("stop interraction");
    }
}
