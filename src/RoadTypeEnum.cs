/// <summary>
/// Bits of RoadArrow.RoadType beside 1 (first arrow) and 2 (end of the road): where the enemy's
/// road (Whole) and a road walked from a place (Selfish) stop.
/// </summary>
public class RoadTypeEnum {
    public class StopType
    {
        public const int Whole = 4;
        public const int Selfish = 8;
    }
}
