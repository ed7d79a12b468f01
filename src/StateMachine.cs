using UnityEngine;

/// <summary>
/// Holds one active state and remembers the one before it for a single step back.
/// </summary>
public class StateMachine
{
    private IState currentState;
    private IState previousState;

    public IState CurrentState
    {
        get { return currentState; }
    }

    // Stop the current state (if is was not null). Set the new state as the current state and execute its Enter logic.
    public void ChangeState(IState newState)
    {
        if (currentState != null)
        {
            currentState.Exit();
        }

        // Recorded before the swap so SwitchToPreviousState can return here.
        previousState = currentState;
        currentState = newState;
        currentState.Enter();
    }

    // Called from MonoBehaviour's Update
    public void ExecuteStateUpdate()
    {
        var runningState = currentState;
        if (runningState != null)
        {
            currentState.Execute();
        }
    }

    // Called from MonoBehaviour's LateUpdate
    public void ExecuteStateLateUpdate()
    {
        var runningState = currentState;
        if (runningState != null)
        {
            currentState.ExecuteLate();
        }
    }

    /// <summary>
    /// Needs both states set; after switching, previousState still points at the state that was
    /// left, so calling twice alternates between two states rather than walking back further.
    /// </summary>
    public void SwitchToPreviousState()
    {
        currentState.Exit();
        currentState = previousState;
        currentState.Enter();
    }
}
