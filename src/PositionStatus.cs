    /// <summary>
    /// Four statuses with implicit values running from 0 for SECURE to 3 for EPICFAIL.
    /// </summary>
    public enum PositionStatus
    {
        SECURE, DANGER, DEADANGLE, EPICFAIL
    }
