// A stand-in for the engine's managed API: the callback types that the engine hands calls through.
namespace Babe
{
    public delegate void CallNativeDelegate(string funcName);

    public delegate void TextBoxDelegate(bool bShow, byte[] strText, string strTitle, int iInputMode, int iInputFlag, int iReturnType, int iMaxLen);

    public delegate void LogDelegate(string tag, byte[] str);

    public delegate void LogColorDelegate(int clr);

    public enum RenderEvent
    {
        kSetup,
        kDraw,
        kDispose,
        kRefresh
    }
}
