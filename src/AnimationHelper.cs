/*
 * Lets callers drive a character through one API whether it uses an Animator or a legacy
 * Animation. SetBool and SetTrigger pass straight to the Animator when one was found; otherwise
 * they look up a named CharacterAction, cross-fade or queue its clip, and broadcast its events.
 * currentAction holds the action last started, and Update resyncs it once the playing clip stops.
 * Awake must run first, since it finds both components among the children and picks target.
 */
using UnityEngine;

[System.Serializable]
public class CharacterAction
{
    public string name;
    public float speed = 1.0f;
    public string animationName;
    public AnimationEvent[] events;
    public bool interrupt;
    public bool mustEnd;
    public float blendTime;
    
    [System.Serializable]
    public class AnimationEvent
    {
        public GameObject go;
        public string functionName;
        public float delay;
    }

    /// <summary>
    /// Sends each event's functionName to its object and that object's children, all in this one
    /// call.
    /// </summary>
    public void Act()
    {
        foreach (AnimationEvent e in events)
        {
            e.go.BroadcastMessage(e.functionName);
        }
    }
}

public class AnimationsHelper : MonoBehaviour
{
    public Animator animator;
    public Animation animation;

    public GameObject target;

    public CharacterAction[] actions;
    public CharacterAction currentAction;

    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        animation = GetComponentInChildren<Animation>();

        if (animator != null)
        {
            target = animator.gameObject;
        }
        else if (animation != null)
        {
            target = animation.gameObject;
        }
    }

    void Update()
    {
        // Runs only when there is no Animator: once the current action's clip stops, currentAction
        // becomes the first action whose animationName matches the Animation component's clip.
        if (animator == null && !animation.IsPlaying(currentAction.animationName))
        {
            foreach (CharacterAction c in actions)
            {
                if (c.animationName == animation.clip.name)
                {
                    currentAction = c;
                    break;
                }
            }
        }
    }

    public void SetBool(string _name, bool value)
    {
        if (animator != null)
        {
            animator.SetBool(_name, value);
        }
        else
        {
            ApplyAction(_name);
        }
    }

    public void SetTrigger(string _name)
    {
        if (animator != null)
        {
            animator.SetTrigger(_name);
        }
        else
        {
            ApplyAction(_name);
        }
    }

    void ApplyAction(string _name)
    {
        // Only the first action with a matching name runs. Its events fire even when its animation
        // is only queued, after PlayAnimation has given targetless events the Animation's object.
        for (int i = 0; i < actions.Length; i++)
        {
            if (actions[i].name == _name)
            {
                if (PlayAnimation(actions[i]))
                {
                    currentAction = actions[i];
                }

                actions[i].Act();

                break;
            }
        }
    }

    bool PlayAnimation(CharacterAction action)
    {
        foreach (CharacterAction.AnimationEvent ae in action.events)
        {
            if(ae.go == null)
            {
                ae.go = animation.gameObject;
            }
        }

        // If this action can interrupt others and the current one need not end
        if (action.interrupt == true && currentAction.mustEnd == false)
        {
            // Speed is set only on an interrupting play; a queued clip keeps whatever speed its
            // state already has.
            animation[action.animationName].speed = action.speed;
            animation.CrossFade(action.animationName, action.blendTime);
        }
        // Otherwise queue it after the current one
        else
        {
            animation.CrossFadeQueued(action.animationName, action.blendTime);
            // Returning false leaves currentAction unchanged in ApplyAction, because the queued
            // clip has not started yet.
            return false;
        }

        return true;
    }
}
