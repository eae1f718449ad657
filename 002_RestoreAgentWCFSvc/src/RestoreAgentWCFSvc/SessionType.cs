namespace RestoreAgentWCFSvc
{
    /// <summary>
    /// SelfService sessions work online through the vDisk web service; Offline sessions serve only
    /// the data kept in the session.
    /// </summary>
    public enum SessionType
    {
        SelfService,
        Offline,
    }
}
