namespace WordTown.UI
{
    /// <summary>
    /// The first-use guide of the letter swap; its button closes it.
    /// </summary>
    public class UiSwapGuide : UiGuideCommon
    {
        public void Init(int InDescribeId)
        {
            Init(InDescribeId, -1, null);
        }
    }
}
