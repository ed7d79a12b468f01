/// <summary>
/// One state of a StateMachine: entered once, run from Update and LateUpdate, then exited.
/// </summary>
public interface IState
{
    void Enter();
    void Execute();
    void ExecuteLate();
    void Exit();
}
