/*
 * Declares platform operations: closing the app, dismissing the keyboard, removing a token, and
 * getting or stopping a task by integer ID.
 */
namespace GALTETRO
{
    public interface ICloseApplication
    {
        void CloseApp();
        void DismissKeyboard();
        void RemoveToken();
        int GetTaskID();
        void StopTask(int TaskID);
    }
}
