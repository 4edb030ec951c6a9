// A stand-in for the Unity engine: an agent that walks straight to its destination (there is no
// navmesh) and is moved by hand.
namespace UnityEngine.AI
{
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool walking;

        public Vector3 destination
        {
            get => target;
            set
            {
                target = value;
                walking = true;
            }
        }

        public void Move(Vector3 offset) => transform.position += offset;

        void Update()
        {
            if (!walking)
                return;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            walking = Vector3.Distance(transform.position, target) > 0.001f;
        }
    }
}
