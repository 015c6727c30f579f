/// <summary>
/// Ids of the analytics events that are sent by name through EventCollection. They are kept
/// clear of the ids that callers pass as numbers.
/// </summary>
public class GameAnalytics
{
    public class EventName
    {
        public const int startSingle = 110;
        public const int startMulti = 111;
        public const int lockMulti = 112;
        public const int showGiftForShoucong = 113;
        public const int enterGiftForShouchong = 114;
        public const int talent = 115;
        public const int talentReset = 116;
    }
}
