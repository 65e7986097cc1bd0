/*
 * Gives an NPC hearing. On each throttled sense tick it walks Foes in list order and takes the
 * first non-null foe that is closer than the difficulty-scaled radius and loud enough. It passes
 * that foe to HasHeard on the WaypointAbility of the same object. A foe without a NoiseSystem
 * counts as heard whenever it is in range. A perimeter object is sized to the radius once in Awake
 * and is shown only near the player.
 */
using System.Collections.Generic;
using Evolution.IndianHunter.Character.NPC;
using Evolution.IndianHunter.Character.Player;
using Evolution.IndianHunter.GUI.Controls;
using UnityEngine;

namespace Evolution.IndianHunter.Character.NPC
{
[RequireComponent(typeof(NpcCharacter))] 
public class NPCHearSense : NPCSenseBase
    {
    public float NPCHearDistance = 25.0f;

    public float ActualHearDistance
        {
        // The base radius times the chosen difficulty's hearing factor, so a factor of 0.8 turns
        // 25 into 20 units.
        get { return NPCHearDistance*Difficulty.Chosen.HearSense; }
        }

    public float HearingThreshold = 20.0f;

    public List<GameObject> Foes;
    public GameObject HearSensePerimeterVisual;
    public bool VisualizeSense = false;

    private GameObject _PlayerFoe;

    public override void DestroyVisuals()
        {
        Destroy(HearSensePerimeterVisual);
        }
    private bool IsCharAndLoudOrIsOther(GameObject foe)
        {
        bool resultValue = true;

        if (foe != null)
            {
            if (foe.GetComponent<NoiseSystem>() != null)
                {
                // The comparison is inclusive, so a noise exactly at the threshold counts as
                // heard.
                resultValue = foe.GetComponent<NoiseSystem>().Noise >= HearingThreshold;
                }
            }

        return resultValue;
        }
    private GameObject _GetFirstLoudFoe()
        {
        GameObject theLoudestFoe = null;

        foreach (GameObject foe in Foes)
            {
            if (foe != null)
                {
                Vector3 position = foe.transform.position;
                // The distance test is strict, so a foe exactly on the radius is not heard. The
                // first match ends the search, so the result is the first qualifying foe in list
                // order, not the loudest.
                if ((Vector3.Distance(position, gameObject.transform.position) < ActualHearDistance) && IsCharAndLoudOrIsOther(foe))
                    {
                    theLoudestFoe = foe;
                    break;
                    }

                }
            }

        return theLoudestFoe;
        }

    private void _Listen()
        {
        GameObject loudestHeared = _GetFirstLoudFoe();
        if (loudestHeared != null)
            {
            IHearSenseCallback hearSenseCallback = GetComponent<WaypointAbility>() as IHearSenseCallback;
            hearSenseCallback.HasHeard(loudestHeared);
            }
        }

    private void _AdaptHearSensePerimeter()
        {
        if (HearSensePerimeterVisual != null)
            {
            // x and z take the diameter, twice the radius, so a radius of 25 gives 50. y keeps its
            // authored scale.
            HearSensePerimeterVisual.transform.localScale = new Vector3(ActualHearDistance * 2, HearSensePerimeterVisual.transform.localScale.y, ActualHearDistance * 2);
            }
        }

    /// <summary>
    /// Has to be called in Update only!
    /// </summary>
    private void _UpdateSenseVisual()
        {
        if (HearSensePerimeterVisual != null)
            {
            if (VisualizeSense)
                {
                // Relies on _PlayerFoe having been found in Awake.
                if (Vector3.Distance(transform.position, _PlayerFoe.transform.position) < NPCSenseBase.DisplayDistance && VisButton.Visible)
                    {
                    if (!HearSensePerimeterVisual.active)
                        HearSensePerimeterVisual.SetActiveRecursively(true);
                    }
                else
                    {
                    if (HearSensePerimeterVisual.active)
                        HearSensePerimeterVisual.SetActiveRecursively(false);
                    }
                }
            else
                {
                if (HearSensePerimeterVisual.active)
                    HearSensePerimeterVisual.SetActiveRecursively(false);
                }
            }

        }


    protected override void Awake()
        {
        // Runs once per instance, so the inspector value 20 becomes 24 and a noise of 23 goes
        // unheard.
        HearingThreshold *= 1.2f;


        base.Awake();
        _AdaptHearSensePerimeter();

        foreach (GameObject foe in Foes)
            {
            // If several foes carry a PlayerCharacter, the last one in the list wins.
            if (foe.GetComponent<PlayerCharacter>() != null)
                {
                _PlayerFoe = foe;
                }
            }
        }

    private void Update()
        {
        if (ItsTimeToUseSense())
            {
            _Listen();
            _UpdateSenseVisual();
            }
        }
    }
}
