public interface IAct
{
    void doEntry();
    void doExit();
    /// <summary>
    /// Called between doEntry and doExit by whatever runs the act.
    /// </summary>
    void doAction(); // All beings can do an action
}
