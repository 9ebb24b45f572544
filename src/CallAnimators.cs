/*
 * Pushes a configured list of animator parameter changes to several animators at once when a flag
 * is raised. Each CallData entry names a parameter and says which kind of value to send. Setting
 * PlayTrigger to true applies every entry on the next Update, then clears the flag so it runs only
 * once.
 */
using UnityEngine;

public class CallAnimators : MonoBehaviour {

    public Animator[] animators;

    [System.Serializable]
    public class CallData
    {
        public enum CallMode
        {
            Float,
            Int,
            Bool,
            Trigger,
        }

        public CallMode callMode = CallMode.Trigger;
        public string CallName = string.Empty;
        public float CallFloat;
        public int CallInt;
        public bool CallBool = true;
    }
    /// <summary>
    /// Each entry uses only the value field that matches its callMode; a Trigger entry needs only
    /// CallName.
    /// </summary>
    public CallData[] callData;

    /// <summary>
    /// Raised from outside, for example by an animation or the inspector, and lowered again once
    /// all entries are applied.
    /// </summary>
    public bool PlayTrigger = false;

    void Update()
    {
        if (PlayTrigger)
        {
            // Entries are applied in array order, and each entry is applied to every animator
            // before moving on to the next entry.
            foreach (var data in callData)
            {
                foreach (var anim in animators)
                {
                    switch (data.callMode)
                    {
                        case CallData.CallMode.Float: anim.SetFloat(data.CallName, data.CallFloat); break;
                        case CallData.CallMode.Int: anim.SetInteger(data.CallName, data.CallInt); break;
                        case CallData.CallMode.Bool: anim.SetBool(data.CallName, data.CallBool); break;
                        case CallData.CallMode.Trigger: anim.SetTrigger(data.CallName); break;
                        default: break;
                    }
                }
            }
            // Cleared here so the same calls are not repeated every frame.
            PlayTrigger = false;
        }
    }

}
