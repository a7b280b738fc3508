namespace GooglePlayGames.BasicApi {
/**
 * Utility functions for Google Play Games API common types.
 */
public class CommonTypesUtil
{
    /**
     * Check to see if a ResponseStatus value represents a success.
     *
     * @param status
     */
    public static bool StatusIsSuccess(ResponseStatus status)
    {
        // Only positive values count as success; zero and negatives do not.
        return ((int)status) > 0;
    }
}
}
