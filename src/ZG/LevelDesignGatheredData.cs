namespace ZG
{
    /// <summary>
    /// What a finished level reports to DCEvent.GenerateLevelFinishEvent. Nothing reads it yet.
    /// </summary>
    public class LevelDesignGatheredData
    {
    }
}
