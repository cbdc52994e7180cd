using System;
using Invector.CharacterController;
using UnityEngine;

/// <summary>
/// Dresses the hero in the selected skin, at start and on every choice in the skins shop, and hands
/// the hero's controller on.
/// </summary>
public class ChangeHeroController : MonoBehaviour
{
    public static ChangeHeroController Instance { get; private set; }

    public SkinsShop skinsShop;
    public AnimatorManager animatorManager;

    public Action<vThirdPersonController> GetPersonControllerAction;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        animatorManager.Init();
        skinsShop.ChangeItemNameAction += ChangeHero;
        foreach (string skinName in skinsShop.skinsDictionary.Keys)
        {
            if (SaveManager.Instance.GetValueByName(skinName) == 2)
            {
                ChangeHero(skinName);
            }
        }
    }

    void ChangeHero(string skinName)
    {
        animatorManager.SetAnimatorByName(skinName);
        foreach (ModelAnimator model in animatorManager.animators)
        {
            model.animator.gameObject.SetActive(model.name == skinName);
        }
        if (GetPersonControllerAction != null)
        {
            GetPersonControllerAction(animatorManager.PersonController);
        }
    }
}
