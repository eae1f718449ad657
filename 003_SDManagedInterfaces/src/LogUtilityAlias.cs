// SDManagedInterfaces logs through the process-wide logger of RestoreAgentUtils.
global using LogUtility = GaldaLor.SnapManager.LogUtility;
