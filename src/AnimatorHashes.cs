/*
 * Holds Animator parameter hashes computed once, so scripts can set parameters by integer ID
 * instead of hashing the string names on each call. Every field is filled when the static class is
 * first used.
 */
using UnityEngine;

/// <summary>
///  Информационный класс со статическими хэшами параметров анимаций
/// </summary>
public static class AnimatorHashes
{
    public static int moveForward      = Animator.StringToHash("moveForward");
    public static int eating           = Animator.StringToHash("eating"); 
    public static int moveType         = Animator.StringToHash("moveType");
    public static int rotate           = Animator.StringToHash("rotate");
    public static int attack           = Animator.StringToHash("attack");
    public static int howl             = Animator.StringToHash("howl");
    public static int jump             = Animator.StringToHash("jump");
    public static int die              = Animator.StringToHash("die");
    public static int specialAttack    = Animator.StringToHash("specialAttack");
}
