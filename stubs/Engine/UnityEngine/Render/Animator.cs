// Stand-in for the Unity engine: UnityEngine.Animator (parameters are not kept, no animation is played).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
        }

        public void SetTrigger(string name)
        {
        }
    }
}
