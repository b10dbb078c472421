namespace ZG
{
    /// <summary>
    /// The level's script on the BasicLevel object. It builds the level when it wakes and runs it
    /// each frame; game code reaches the running level through its static levelManager.
    /// </summary>
    public class MonoBasicLevel : MonoBehaviour
    {
        public static LevelManager levelManager;

        private LevelManager _levelManager;

        private void Awake()
        {
            _levelManager = new LevelManager();
        }

        private void Update()
        {
            _levelManager.Core();
        }

        private void OnDestroy()
        {
            _levelManager.Destroy();
        }
    }
}
