/*
 * Marks a turret's entry zone and forwards trigger events to the owning BaseCamp through two
 * events. Entry is reported only for bodies whose exact runtime type is BaseE1 or BaseE2 and that
 * are not already flagged isInBastion. Every BaseBody that leaves is reported.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pillbox : MonoBehaviour {
    public delegate void SoldierEnterEventHandler(BaseBody body);
    public delegate void BodyExitEventHandler(BaseBody body);

    public event SoldierEnterEventHandler SoldierEnterEvent;
    public event BodyExitEventHandler BodyExitEvent;

    void Awake()
    {
        gameObject.layer = BaseData.LAYER_VALUE_CAMP;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        BaseBody body = other.gameObject.GetComponent<BaseBody>();
        if (body != null) {
            string typeName = body.GetType().ToString();
            if (typeName == "BaseE1" || typeName == "BaseE2")
            {
                if (!body.isInBastion)
                {
                    // The flag is set before the event fires, so repeated triggers are ignored
                    // until a listener clears it again.
                    body.isInBastion = true;
                    if (SoldierEnterEvent != null)
                    {
                        SoldierEnterEvent(body);
                    }
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        BaseBody body = other.gameObject.GetComponent<BaseBody>();
        if (body != null && BodyExitEvent != null)
        {
            BodyExitEvent(body);
        }
    }
}
