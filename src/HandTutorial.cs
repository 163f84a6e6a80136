using UnityEngine;

/// <summary>
/// The tutorial's pointing hand, on "Tutorial/Hand".
/// </summary>
public class HandTutorial : MonoBehaviour
{
    public void PlayHandAnim(Vector3 point)
    {
        transform.position = point;
        gameObject.SetActive(true);
    }
}
