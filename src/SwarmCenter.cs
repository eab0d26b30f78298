/*
 * Spins the object about its vertical axis at speed degrees per second, starting from a random
 * heading.
 */
using UnityEngine;

public class SwarmCenter : MonoBehaviour
{
  public float speed;

  private void Start()
  {
    this.transform.Rotate(new Vector3(0.0f, Random.Range(0.0f,360f), 0.0f));
  }
 
  private void Update()
  {
    this.transform.Rotate(new Vector3(0.0f, speed * Time.deltaTime, 0.0f));
  }
}
