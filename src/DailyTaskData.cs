/// <summary>
/// Today's progress on one daily mission.
/// </summary>
public class DailyTaskData
{
    public int number;
    public bool isClaimed;
    public bool isCompleteTracked;
}
