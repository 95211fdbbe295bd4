public class ChallengeFailedResultMessage
{
    // Points reached in the failed run; the level settles its stars from them.
    public int targetPoint;
}
