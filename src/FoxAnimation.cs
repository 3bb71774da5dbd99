/*
 * Each frame, feeds the NavMeshAgent's current speed, as a fraction of its maximum speed, into the
 * animator's speedPercent parameter, damped over 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.AI;

public class FoxAnimation : MonoBehaviour
{
    private const float locomationAnimationSmoothTime = .1f;

    NavMeshAgent agent;
    Animator animator;

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponentInChildren<Animator>();
    }

    private void Update()
    {
        float speedPercent = agent.velocity.magnitude / agent.speed;
        animator.SetFloat("speedPercent", speedPercent, locomationAnimationSmoothTime, Time.deltaTime);
    }
}
