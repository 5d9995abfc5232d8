/*
 * The levels run from 0 to 4, and each name adds one message kind to the one before.
 */
namespace ZALLERIA
{
    public enum DebugLevel
    {
        Fatal_Msgs,
        Fatal_Error_Msgs,
        Fatal_Error_Warn_Msgs,
        Fatal_Error_Warn_Info_Msgs,
        Fatal_Error_Warn_Info_Debug_Msgs,
    }
}
