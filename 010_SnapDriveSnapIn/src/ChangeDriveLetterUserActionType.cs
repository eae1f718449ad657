namespace SnapDriveSnapIn
{
    /// <summary>
    /// What the user chose in the change drive letter and paths dialog.
    /// </summary>
    public enum ChangeDriveLetterUserActionType
    {
        NoAction,
        AddOperation,
        ChangeOperation,
        DeleteOperation
    }
}
