/*
 * Records where an answer word starts on the grid, its orientation and its text, and gives a
 * readable string form.
 */
namespace WordTown.Core
{
    public class WordAnswer
    {
        /// <summary>
        /// X坐标
        /// </summary>
        public int PosX;

        /// <summary>
        /// Y坐标
        /// </summary>
        public int PosY;

        /// <summary>
        /// 方向
        /// </summary>
        public WordOrientation Orientation;

        /// <summary>
        /// 答案
        /// </summary>
        public string Answer;

        public bool Equal(WordAnswer InAnswer)
        {
            // Only the text is compared, so the same word at two different positions counts as
            // equal.
            return Answer == InAnswer.Answer;
        }

        public override string ToString()
        {
            return "(" + PosX + "," + PosY + ") ->" + Orientation + "<-" + Answer;
        }
    }
}
