/*
 * Base for NPC senses. It limits each sense to UseSenseNTimesPerSecond runs, fetches the VisSense
 * button, and offers a hook for destroying visuals.
 */
using Evolution.IndianHunter.Character.NPC;
using UnityEngine;
using Lanvovio.Mobile;
using Evolution.IndianHunter.GUI.Controls;


public class NPCSenseBase : MonoBehaviour
    {
    public float UseSenseNTimesPerSecond = 3;
    private float _LastUseOfSenseTimeStamp = 0;
    protected IHButton VisButton;

    public static float DisplayDistance = 35.0f;

    protected bool ItsTimeToUseSense()
    {
        bool doItReturnValue = false;

        // At 3 runs per second, a sense fires once more than 0.333 s has passed since its last
        // run. At 0 the interval is infinite and it never fires.
        if (Time.time - _LastUseOfSenseTimeStamp > 1.0f/UseSenseNTimesPerSecond)
            {
            _LastUseOfSenseTimeStamp = Time.time;
            doItReturnValue = true;
            }

        return doItReturnValue;
        }

    protected virtual void Awake()
        {
        VisButton = UIContext.Instance.GetComponent<IHButton>("VisSense", true);
        }


    public virtual void DestroyVisuals()
        {
        }



    }
