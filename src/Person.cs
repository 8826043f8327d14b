/*
 * Moves a passenger toward a target transform while its walk flag is set, playing the Walk
 * animation and turning to face its direction of travel. Update drives the motion, and GameLogic
 * sets IsWalk after activating each passenger.
 */
using UnityEngine;

public class Person : MonoBehaviour
{
    private Animator personAimator;
    private Collider personCollider;

    [SerializeField]
    private Transform targetPosition;

    private Vector3 targetDir;
    private Vector3 newDir;
    private Vector3 getScale;

    [SerializeField]
    private bool isWalk;
    [SerializeField]
    private float speed;
    /// <summary>
    /// Overwritten every frame from speed, so the Inspector value has no lasting effect.
    /// </summary>
    [SerializeField]
    private float step;

    void Awake()
    {
        
    }
    void Start()
    {
        INIT();
    }

    // Update is called once per frame
    void Update()
    {
       PersonWalk();
    }

    void INIT()
    {
        isWalk = false;
        personAimator = GetComponent<Animator>();
        personCollider = GetComponent<Collider>();
    }

    public bool IsWalk
    {
        get { return isWalk; }
        set { isWalk = value; }
    }

    public void PersonWalkAnim()
    {
        personAimator.SetTrigger("Walk");
    }

    public void PersonIdleAnim()
    {
        personAimator.SetTrigger("Idle");
    }

    public void PersonHide()
    {
        gameObject.SetActive(false);
    }

    void PersonWalk()
    {
        if (IsWalk)
        {
            PersonWalkAnim();

            // The step is frame-rate independent: speed 2 at 50 frames per second gives 0.04, used
            // both as the distance moved and as the maximum turn in radians.
            step = speed*Time.deltaTime;
            
            // MoveTowards never passes the target, so the passenger stops on it.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition.position, step);

            targetDir = targetPosition.position - transform.position;

            newDir = Vector3.RotateTowards(transform.forward, targetDir, step,0f);
            Debug.DrawRay(transform.position, newDir, Color.red);

            transform.rotation = Quaternion.LookRotation(newDir);
        }
    }

    public void PersonScaling()
    {
    }

    public void PersonEnable()
    {
        gameObject.SetActive(true);
    }

}
