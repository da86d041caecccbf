/*
 * Holds an array of audio sources for each game event, with one method per event that passes its
 * array to Common.PlayRandomSound. In Scene each array holds separate AudioSource components on
 * the SoundManager object, for example three for pickupStar and two for characterDeath.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource[] characterDeath;
    public AudioSource[] characterCrash;
    public AudioSource[] pickupStar;
    public AudioSource[] checkpointComplete;
    public AudioSource[] characterFriction;
    public AudioSource[] rageStart;
    public AudioSource[] rageStop;
    public AudioSource[] click;

    public void Character_Death() { Common.PlayRandomSound(characterDeath); }
    public void Character_Crash() { Common.PlayRandomSound(characterCrash); }
    public void Pickup_Star() { Common.PlayRandomSound(pickupStar); }
    public void Checkpoint_Complete() { Common.PlayRandomSound(checkpointComplete); }
    public void Character_Friction() { Common.PlayRandomSound(characterFriction); }
    public void RageStart() { Common.PlayRandomSound(rageStart); }
    public void RageStop() { Common.PlayRandomSound(rageStop); }
    public void Click() { Common.PlayRandomSound(click); }
}
