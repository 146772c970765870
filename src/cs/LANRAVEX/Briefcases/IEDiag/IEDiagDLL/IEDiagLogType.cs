namespace IEDiagDLL
{
    /// <summary>
    /// The form of an IEDiag logfile
    /// </summary>
    public enum IEDiagLogType
    {
        /// <summary>
        /// XML is the default: CreateMainReport picks TXT only for a name ending in .txt.
        /// </summary>
        XML,
        TXT
    }
}
