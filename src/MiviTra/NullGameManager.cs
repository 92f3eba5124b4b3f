/*
 * Every state-manager call here is empty, so this manager runs nothing when it is the active task.
 */
namespace MiviTra
{
    public class NullGameManager : IStateManager
    {
        public void Execute()
        {
        }

        public void Setup()
        {
        }

        public void Tidy()
        {
            
        }

        public void ChangeStatusEnd()
        {
        }
    }
}
