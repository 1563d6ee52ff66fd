/*
 * Declares an empty MonoBehaviour with no fields, methods or Unity callbacks.
 */
using UnityEngine;
using DG.Tweening;

public class MainDepartmentPlayground : MonoBehaviour
{
}
