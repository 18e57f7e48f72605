/*
 * Shows a bubble particle effect on each player while that player is inside this trigger. Half a
 * second after start, one bubble object is created for each possible player slot, at this object's
 * position and with emission off. A player's 1-based PlayerNumber selects its bubble by index.
 * Entering turns that bubble's emission on after 0.1 s, and leaving turns it off at once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

public class DampingArea : MonoBehaviour
{
    public GameObject BubbleParticlePrefab;

    List<GameObject> bubbleParticles;
    public float DampenVelocity = 99.5f;
    public float DampenAngular = 96.5f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("DelayedBubbleInit");
    }

    IEnumerator DelayedBubbleInit()
    {
        yield return new WaitForSeconds(.5f);
        CreateBubbles();
    }

    // Update is called once per frame
    void Update()
    {

    }


    void CreateBubbles()
    {
        bubbleParticles = new List<GameObject>();
        // There is one bubble per slot, so the index PlayerNumber - 1 is in range for player
        // numbers 1 to MaxPlayers.
        for (int i = 0; i < PlayerManager.MaxPlayers; i++)
        {
            var bubble = Instantiate(BubbleParticlePrefab, transform.position, Quaternion.identity) as GameObject;
            bubble.particleSystem.enableEmission = false;
            bubbleParticles.Add(bubble);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.IsPlayerByTag() == false)
            return;

        // Only a list that exists but is empty is rebuilt here; before the delayed init runs, the
        // list is null and nothing is created.
        if (bubbleParticles != null && bubbleParticles.Count==0)
        {
            CreateBubbles();
        }

        if (collider.gameObject.IsPlayerByTag())
        {
            Player playerEntering = PlayerManager.GetPlayerFromCollider(collider);
            // The coroutine is started by name with the player's zero-based index; for example,
            // player 2 turns on bubble 1.
            StartCoroutine("DelayTurnOnBubbles", playerEntering.PlayerNumber - 1);
        }
    }

    IEnumerator DelayTurnOnBubbles(int bubbleIndex)
    {
        yield return new WaitForSeconds(.1f);

        // The check is repeated because the list can still be null when the 0.1 s wait ends, since
        // it is built half a second after start.
        if(bubbleParticles != null && bubbleParticles.Count > 0)
        {
            bubbleParticles[bubbleIndex].particleSystem.enableEmission = true;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        // There is nothing to turn off before the bubbles exist.
        if( bubbleParticles == null || bubbleParticles.Count == 0)
            return;

        if(collider.gameObject.IsPlayerByTag())
        {
            Player playerLeaving = PlayerManager.GetPlayerFromCollider(collider);
            bubbleParticles[playerLeaving.PlayerNumber - 1].particleSystem.enableEmission = false;            
        }
    }
}
