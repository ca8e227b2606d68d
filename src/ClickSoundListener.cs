/*
 * Plays sound effect SoundId when the object is pressed down, unless onClick is false.
 */
using UnityEngine;
public class ClickSoundListener : MonoBehaviour
{

    public int SoundId;
    public bool onClick = true;

    public void OnPress(bool isDown)
    {
        if (isDown && onClick)
        {
            SoundManager.Instance.startSE(SoundId);
        }
    }

    public void OnClose()
    {

    }
}
