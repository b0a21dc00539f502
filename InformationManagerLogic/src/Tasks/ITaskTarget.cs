namespace InformationManagerLogic.Tasks
{
    /// <summary>
    /// Who started a background task and is told when it has finished.
    /// </summary>
    public interface ITaskTarget
    {
        void Done(object result, string message);
    }
}
