/*
 * Each frame, plays AnimateTrigger if Start found a SphereCollider.
 */
using UnityEngine;

public class TriggerNova : MonoBehaviour
{
    private SphereCollider _sphereCollider;
    private Animator _animator;

    // Use this for initialization
    void Start()
    {
        _sphereCollider = GetComponent<SphereCollider>();
        _animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (_sphereCollider != null)
        {
            // Whenever there is a SphereCollider, an Animator must be on the same object.
            _animator.Play("AnimateTrigger");
        }
    }
}
