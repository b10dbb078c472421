namespace ZG
{
    /// <summary>
    /// The level's script. Game code reaches the running level through its static levelManager.
    /// </summary>
    public class MonoBasicLevel : MonoBehaviour
    {
        public static LevelManager levelManager;
    }
}
