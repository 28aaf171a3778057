// Placeholder for the engine's CharacterController, which the physics helper writes: only what the
// A* stand-in uses. Deleted at merge.
namespace UnityEngine
{
	public class CharacterController : Component
	{
		public Vector3 velocity { get; private set; }

		public bool SimpleMove(Vector3 speed)
		{
			speed.y = 0f;
			transform.position += speed * Time.deltaTime;
			velocity = speed;
			return true;
		}
	}
}
