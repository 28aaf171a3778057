using UnityEngine;

/// <summary>
/// Marks a button that the Back key clicks while it is active (see AndroidAppLifetimeManager).
/// </summary>
public class EscapeKeyResponder : MonoBehaviour
{
}
