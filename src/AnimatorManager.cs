/*
 * Keeps a table of Animators keyed by name and lets a caller swap which Animator the third-person
 * controller drives. Init must run before SetAnimatorByName, because the table is filled only
 * there and lookups do nothing while it is empty.
 */
using Invector.CharacterController;
using System.Collections.Generic;
using UnityEngine;

public class AnimatorManager : MonoBehaviour
{
    public vThirdPersonController PersonController;
    public ModelAnimator[] animators;

    private Dictionary<string, ModelAnimator> animatorsDictionary = new Dictionary<string, ModelAnimator>();

    private void Awake()
    {
    }

    public void Init()
    {
        if (PersonController == null)
        {
            PersonController = GetComponent<vThirdPersonController>();
        }

        // The table is filled only when a controller was found and the array has entries.
        // Dictionary.Add throws if two entries share a name, or if Init runs a second time.
        if (PersonController != null && animators.Length > 0)
        {
            for (int i = 0; i < animators.Length; i++)
            {
                animatorsDictionary.Add(animators[i].name, animators[i]);
            }
        }
    }

    public void SetAnimatorByName(string name)
    {
        if (PersonController != null && animatorsDictionary.Count > 0)
        {
            // An unknown name leaves the controller's current animator unchanged.
            if (animatorsDictionary.ContainsKey(name))
            {
                PersonController.animator = animatorsDictionary[name].animator;
            }
        }
    }
}

[System.Serializable]
public class ModelAnimator
{
    public string name;
    public Animator animator;
    public Avatar avatar;
}
