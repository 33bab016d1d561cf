namespace Framework
{
    /// <summary>
    /// Reference layout of 720x1280. BackgroundAdapter divides the real screen width by the width
    /// value.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// 定义一个原始设备的宽度比
        /// </summary>
        public const float ORIGINAL_SCENE_WIDTH_F = 720f;

        /// <summary>
        /// 同理
        /// </summary>
        public const float ORIGINAL_SCENE_HEIGHT_F = 1280f;
    }
}
