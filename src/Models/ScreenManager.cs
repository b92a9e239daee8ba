namespace PelreNor.Models
{
    /// <summary>
    /// 画面の情報を扱うクラス
    /// </summary>
    public class ScreenManager
    {
        /// <summary>Display scale of the system from its graphics: 1.0 at 96 dpi.</summary>
        public double GetDpiByGraphics()
        {
            return ToolUtility.GetSystemScale();
        }
    }
}
