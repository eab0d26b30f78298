/*
 * Plays a damage animation when a collider enters this trigger, choosing it by the distance
 * between the two transforms' positions. Nothing plays if there is no Animator.
 */
using UnityEngine;

public class ExplosionAnimationTrigger : MonoBehaviour
{
    private Animator _animator;
    public float heavyDamageRadius = 5.0f;
    public float lightDamageRadius = 10.0f;

    // Use this for initialization
    void Start()
    {
        _animator = GetComponent<Animator>();
    }

    void OnTriggerEnter(Collider source)
    {
        if (_animator != null)
        {
            float distance = Vector3.Distance(transform.position, source.transform.position);
            // With radii 5 and 10, a source 3 units away plays HeavyDamage, one at 7 units plays
            // LightDamage, and one at 12 units plays nothing.
            if (distance <= heavyDamageRadius)
            {
                _animator.Play("HeavyDamage");
            }
            else if (distance <= lightDamageRadius)
            {
                _animator.Play("LightDamage");	
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        // save gizmo color to restore it afterwards
        Color color = Gizmos.color;

        Gizmos.color = new Color(1, 0, 0, 0.1F);
        // A red sphere marks the heavy range and a yellow sphere the light range, both mostly
        // transparent.
        Gizmos.DrawSphere(transform.position, heavyDamageRadius);

        Gizmos.color = new Color(1, 1, 0, 0.1F);
        Gizmos.DrawSphere(transform.position, lightDamageRadius);

        // restore saved gizmo color
        Gizmos.color = color;
    }
}
