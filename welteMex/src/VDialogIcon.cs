namespace welteMex
{
    /// <summary>
    /// Symbol im Kopf eines frmDialog.
    /// </summary>
    public enum VDialogIcon
    {
        Question
    }
}
