// Stand-in for UnityEngine.Behaviour (Unity is not on this machine).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                // Unlike Unity, a behaviour that has not had its first frame gets no OnEnable or
                // OnDisable here.
                PlayerLoop.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && gameObject.activeInHierarchy; }
        }
    }
}
