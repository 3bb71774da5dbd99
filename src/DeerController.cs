using UnityEngine;
using UnityEngine.AI;

public class DeerController : MonoBehaviour
{
    const float locomationAnimationSmoothTime = .1f;

    NavMeshAgent agent;
    Animator animator;

    float origSpeed;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponentInChildren<Animator>();
        origSpeed = agent.speed;
    }

    // Update is called once per frame
    void Update()
    {
        // Divided by twice the starting speed, so moving at that speed feeds 0.5 to the animator.
        // The value is damped over 0.1 s.
        float speedPercent = agent.velocity.magnitude / (origSpeed * 2);
        animator.SetFloat("speedPercent", speedPercent, locomationAnimationSmoothTime, Time.deltaTime);
           
    }
}
