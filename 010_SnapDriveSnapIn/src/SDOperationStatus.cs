namespace SnapDriveSnapIn
{
    /// <summary>
    /// The state of an operation. The delegators report a finished operation as OperationDone; the
    /// nodes and controls test for it under the names OperationSuccess, OperationSuccessful,
    /// OperationCompleted and OperationFinished, which are the same value.
    /// </summary>
    public enum SDOperationStatus
    {
        OperationNotStarted = 0,
        OperationStarted,
        OperationProgress,
        OperationDone,
        OperationFailed,
        OperationAborted,
        OperationSuccess = OperationDone,
        OperationSuccessful = OperationDone,
        OperationCompleted = OperationDone,
        OperationFinished = OperationDone
    }
}
