using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace XCtrls
{
    #region Declarations

    /// <summary>
    /// Inactive is the first member, so it is the default value.
    /// </summary>
    public enum BtnState
    {
        Inactive,
        Normal,
        MouseOver,
        Pushed
    }

    public enum BtnAngle
    {
        Normal,
        Rotate
    }

    #endregion




}
