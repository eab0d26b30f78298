/*
 * Tracks a 2D position that follows drag deltas and keeps gliding with decaying velocity after the
 * drag ends. It expects one UpdatePosition call per frame and uses unscaled time, so timeScale
 * does not affect it.
 */
using UnityEngine;

public class InertialMovement
{
	[System.NonSerialized]
	public Vector2 velocity = Vector2.zero;

	[System.NonSerialized]
	public float decelerationRate = 0.95f;
	
	private bool isDragging;
	private Vector2 _position;
	private Vector2 previousPosition;

	public InertialMovement ()
	{
	}

	public Vector2 position
	{
		get { return _position; }
		// Setting position also resets previousPosition, so a jump counts neither as movement nor
		// toward velocity.
		set
		{
			_position = value;
			previousPosition = value;
		}
	}

	public void BeginDrag()
	{
		velocity = Vector2.zero;
		isDragging = true;
	}

	public void Drag(Vector2 delta)
	{
		_position += delta;
	}

	public void EndDrag()
	{
		isDragging = false;
	}

	/// <summary>
	/// Returns true only when the position differs from the value seen at the previous call.
	/// </summary>
	public bool UpdatePosition()
	{
		float unscaledDeltaTime = Time.unscaledDeltaTime;
		if (!isDragging && velocity != Vector2.zero)
			UpdateVelocityAndPosition(unscaledDeltaTime);

		if (isDragging)
			UpdateVelocity(unscaledDeltaTime);

		if (previousPosition != _position)
		{
			previousPosition = _position;
			return true;
		}

		return false;
	}

	private void UpdateVelocityAndPosition(float unscaledDeltaTime)
	{
		for(int i = 0; i < 2; i++)
		{
			// Each second keeps (1 − decelerationRate) of velocity, which is 5% at 0.95.
			// Components below 1 unit/s snap to zero so the glide ends.
			velocity[i] *= Mathf.Pow(1f - decelerationRate, unscaledDeltaTime);
			if (Mathf.Abs(velocity[i]) < 1f)
				velocity[i] = 0f;
			_position[i] += velocity[i] * unscaledDeltaTime;
		}
	}
	
	private void UpdateVelocity(float unscaledDeltaTime)
	{
		// While dragging, velocity eases toward this frame's drag speed with weight dt×10; a 0.05
		// s frame blends halfway.
		Vector2 newVelocity = (_position - previousPosition) / unscaledDeltaTime;
		velocity = Vector3.Lerp(velocity, newVelocity, unscaledDeltaTime * 10f);
	}

}
