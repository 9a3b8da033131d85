namespace MediaScene.Core.Model
{
    /// <summary>
    /// 目的： POI的三种状态（最小化、最大化、全屏）
    /// </summary>
    public enum EPoiState
    {
        /// <summary>
        /// 第一种状态：Idle（闲置，POI以画廊中图片展现）
        /// </summary>
        Minimize = 0,

        /// <summary>
        /// 第二种状态：标准放映，在场景区展现
        /// </summary>
        Maximized = 1,


        /// <summary>
        /// 第三种状态：全屏放映
        /// </summary>
        Fullscreen = 2,

        // The player's names for the same three states.
        Unselected = Minimize,
        Medium = Maximized,
        Selected = Fullscreen
    }
}
