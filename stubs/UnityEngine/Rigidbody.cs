// Stand-in for UnityEngine.Rigidbody (Unity's engine, not served by any registry): a body that each
// frame falls with gravity and moves by its velocity; nothing stops it, as there is no collision solver.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		// Unity's default mass, and its default fixed time step, over which a force acts once.
		const float mass = 1f;
		const float fixedDeltaTime = 0.02f;

		bool moving;
		Vector3 moveTarget;

		public Rigidbody()
		{
			Physics.Watch();
		}

		public bool isKinematic { get; set; }

		public bool useGravity { get; set; } = true;

		public Vector3 velocity { get; set; }

		// Takes effect at the next physics step, as in Unity.
		public void MovePosition(Vector3 position)
		{
			moveTarget = position;
			moving = true;
		}

		// Pushes away from the centre with a force that falls linearly to nothing at the radius (a zero
		// radius gives the full force anywhere); kinematic bodies are not pushed, as in Unity.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			var away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (isKinematic || (explosionRadius > 0f && distance > explosionRadius))
			{
				return;
			}
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			velocity += away.normalized * (explosionForce * falloff / mass * fixedDeltaTime);
		}

		internal void Integrate(float dt)
		{
			if (moving)
			{
				transform.position = moveTarget;
				moving = false;
			}
			if (isKinematic)
			{
				return;
			}
			if (useGravity)
			{
				velocity += Physics.gravity * dt;
			}
			transform.position += velocity * dt;
		}
	}
}
