/*
 * Provides static members that the game calls for analytics, gizmos, platform info, profiling and
 * web views. Most bodies here are empty or return fixed values: null events, false flags, an
 * Unknown iPhone generation. SystemInfo reads its device ID from Godot's OS. The mt19937 class is
 * a working Mersenne Twister random generator. All its callers share one state array and index.
 * genrand seeds it with 4357 on first use unless sgenrand was called earlier.
 */
namespace ZG
{
    public static class DataCollectManager
    {
        public static bool FinishedSending = false;
        public static void Init() {}
        /// <summary>
        /// The body is empty, so events passed in, including the null ones from DCEvent, are
        /// dropped.
        /// </summary>
        public static void AddEvent(object e) {}
        public static void NewSession() {}
    }

    public static class DCEvent
    {
        public static object GenerateLevelFinishEvent(int status, LevelDesignGatheredData data, bool pvp) { return null; }
        public static object GenerateConsumeEvent(int type, int id, int soft, int hard) { return null; }
        public static object GenerateLeaveGameEvent() { return null; }
        public static object GenerateEnterGameEvent() { return null; }
        public static object GenerateTakeFreeEvent(int num) { return null; }
        public static object GenerateIAPEvent(int bankID, int priceTier) { return null; }
        public static object GenerateAcheivementEvent(int achievementID) { return null; }
    }

    public static class SPGeneralLogic
    {
        public static bool IsRestrictContentOn() { return false; }
        public static bool IsFreeLimitContentOn() { return false; }
        public static void Init() {}
    }

    public static class WebviewManager
    {
        public static void ShowWebview(int type, string uid, string version, int branch) {}
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Forwards to Godot's OS.GetUniqueId each time it is read.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Godot.OS.GetUniqueId(); } }
    }

    public static class iPhone
    {
        public static iPhoneGeneration generation { get { return iPhoneGeneration.Unknown; } }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 a, Vector3 b) {}
    }

    public class MonoGizmoManager
    {
        public static MonoGizmoManager GetInstance() { return _instance; }
        public void PopupTextAtWorld(Vector3 p, string text) {}
        public void StickNPCHealth(BaseNPC npc) {}
        public void StickPlayerHealth(BasicPlayer player) {}
        /// <summary>
        /// Created when the type initializes, so GetInstance returns this single object and never
        /// null.
        /// </summary>
        private static readonly MonoGizmoManager _instance = new();
    }
    public static class mt19937
    {
        private const int N = 624; // 状态个数
        private const int M = 397; // 一个参数，对算法有影响
        private static readonly uint[] mt = new uint[N];// 状态向量
        /// <summary>
        /// N + 1 marks unseeded; N means the whole array is used and must be regenerated on the
        /// next draw.
        /// </summary>
        private static int mti = N + 1; // mti==N+1表示mt[N]没初始化
        /*
            根据种子数初始化种子数组
        o seed : 种子数
        */
        public static void sgenrand(uint seed)
        {
            // Each later entry is the previous one times 69069, kept to its low 32 bits; seed 1
            // gives 69069, then 475559465.
            mt[0] = seed;
            mti = 1;
            while (mti < N)
            {
                mt[mti] = (uint)(69069 * mt[mti - 1]);
                // The loop ends with mti equal to N, so the next genrand call regenerates the full
                // array before it returns anything.
                mti++;
            }
        }

        public static double genrand()
        {
            uint y;
            uint[] mag01 = { 0x0, 2567483615 }; /* mag01[x] = x * MATRIX_A  for x = 0, 1 */
            if (mti >= N)
            {
                if (mti == (N + 1))
                {
                    sgenrand(4357);
                }
                int kk;
                // Of the three passes, this one covers entries whose partner kk + M is still
                // inside the array.
                for (kk = 0; kk < N - M; kk++)
                {
                    y = (mt[kk] & 0x80000000) | (mt[kk + 1] & 0x7fffffff);
                    mt[kk] = mt[kk + M] ^ (y >> 1) ^ mag01[y & 0x1];
                }
                for (; kk < N - 1; kk++)
                {
                    y = (mt[kk] & 0x80000000) | (mt[kk + 1] & 0x7fffffff);
                    // From here kk + M would pass the end, so kk + (M - N) wraps back to the start
                    // of the array.
                    mt[kk] = mt[kk + (M - N)] ^ (y >> 1) ^ mag01[y & 0x1];
                }
                // The last entry pairs with mt[0] to close the cycle.
                y = (mt[N - 1] & 0x80000000) | (mt[0] & 0x7fffffff);
                mt[N - 1] = mt[M - 1] ^ (y >> 1) ^ mag01[y & 0x1];
                mti = 0;
            }
            y = mt[mti++];
            // Tempering shifts and masks the raw state word to improve the spread of its bits.
            y ^= y >> 11;
            y ^= (y << 7) & 2636928640;
            y ^= (y << 15) & 4022730752;
            y ^= y >> 18;
            // y * 1 is a long, and dividing by 2^32 gives a value in [0, 1): 0 maps to 0, and the
            // largest uint to 1 - 2^-32.
            return y * 1 / 4294967296.0;
        }
    }

    public class MonoBaseState : MonoBehaviour
    {}

    public class TimeProfiler
    {
        public void Begin(string s) {}
        public void End(string s) {}
        public void Core() {}
    }
}
