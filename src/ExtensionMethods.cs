/*
 * The helpers the scripts call on GameObject, GameObject[] and int[]: place, turn and scale objects,
 * set what their UI graphic shows, switch dragging and animators, and start tweens (through iTween)
 * whose completion methods go to a target object by SendMessage. Positions are world positions.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ExtensionMethods
{
    public static Vector3 GetPosition(this GameObject obj)
    {
        return obj.transform.position;
    }

    public static void SetPosition(this GameObject obj, Vector3 pos)
    {
        obj.transform.position = pos;
    }

    public static void SetPosition(this GameObject obj, GameObject other)
    {
        obj.transform.position = other.transform.position;
    }

    public static void SetPosition(this GameObject obj, float x, float y, float z)
    {
        obj.transform.position = new Vector3(x, y, z);
    }

    // Puts the object under the pointer, keeping its z.
    public static void getMousePosition(this GameObject obj)
    {
        Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        obj.transform.position = new Vector3(p.x, p.y, obj.transform.position.z);
    }

    // The distance in x and y.
    public static float getDistance(this GameObject obj, GameObject other)
    {
        return Vector2.Distance(obj.transform.position, other.transform.position);
    }

    public static void SetPositionAndVisible(this GameObject obj, GameObject other, bool visible = true)
    {
        obj.SetPosition(other);
        obj.SetActive(visible);
    }

    public static void SetRotation(this GameObject obj, GameObject other)
    {
        obj.transform.rotation = other.transform.rotation;
    }

    public static void SetRotation(this GameObject obj, float x, float y, float z)
    {
        obj.transform.eulerAngles = new Vector3(x, y, z);
    }

    public static void SetScale(this GameObject obj, float s)
    {
        obj.transform.localScale = new Vector3(s, s, s);
    }

    public static void SetScale(this GameObject obj, float x, float y, float z)
    {
        obj.transform.localScale = new Vector3(x, y, z);
    }

    public static void SetScale(this GameObject obj, GameObject other)
    {
        obj.transform.localScale = other.transform.localScale;
    }

    public static Vector3 GetScale(this GameObject obj)
    {
        return obj.transform.localScale;
    }

    public static void SetSprite(this GameObject obj, Sprite spr)
    {
        obj.GetComponent<Image>().sprite = spr;
    }

    // With nativeSize the image is also sized from the sprite, ratio pixels a unit.
    public static void SetSprite(this GameObject obj, Sprite spr, float ratio, bool nativeSize)
    {
        if (nativeSize)
            CommonManager.SetSprite(obj, spr, ratio);
        else
            obj.SetSprite(spr);
    }

    public static Sprite GetSprite(this GameObject obj)
    {
        return obj.GetComponent<Image>().sprite;
    }

    public static void SetColor(this GameObject obj, Color color)
    {
        obj.GetComponent<Graphic>().color = color;
    }

    public static void setAlpha(this GameObject obj, float alpha)
    {
        Graphic g = obj.GetComponent<Graphic>();
        Color c = g.color;
        c.a = alpha;
        g.color = c;
    }

    public static void setAlpha(this GameObject[] objs, float alpha)
    {
        foreach (GameObject obj in objs)
            obj.setAlpha(alpha);
    }

    public static float getAlpha(this GameObject obj)
    {
        return obj.GetComponent<Graphic>().color.a;
    }

    // The sum of the items' alphas.
    public static float getAlpha(this GameObject[] objs)
    {
        float sum = 0;
        foreach (GameObject obj in objs)
            sum += obj.getAlpha();
        return sum;
    }

    public static void FillValue(this GameObject obj, float value)
    {
        obj.GetComponent<Image>().fillAmount = value;
    }

    // Shows or hides the object (through its CanvasGroup's alpha); it stays active.
    public static void VisibleObj(this GameObject obj, bool visible)
    {
        obj.GetComponent<CanvasGroup>().alpha = visible ? 1 : 0;
    }

    // Whether the object takes drags: its CanvasGroup's interactable and blocksRaycasts.
    public static void EnableDrag(this GameObject obj, bool enable)
    {
        CanvasGroup group = obj.GetComponent<CanvasGroup>();
        group.interactable = enable;
        group.blocksRaycasts = enable;
    }

    public static void EnableDrag(this GameObject[] objs, bool enable)
    {
        foreach (GameObject obj in objs)
            obj.EnableDrag(enable);
    }

    public static void Active(this GameObject[] objs, bool active)
    {
        foreach (GameObject obj in objs)
            obj.SetActive(active);
    }

    public static void EnableAnimation(this GameObject obj, bool enable)
    {
        obj.GetComponent<Animator>().enabled = enable;
    }

    public static void EnableAnimation(this GameObject[] objs, bool enable)
    {
        foreach (GameObject obj in objs)
            obj.EnableAnimation(enable);
    }

    public static void Play(this GameObject obj, string state)
    {
        obj.GetComponent<Animator>().Play(state);
    }

    // Turns the Animator on or off and plays the state.
    public static void Play(this GameObject obj, string state, bool enable)
    {
        obj.EnableAnimation(enable);
        obj.Play(state);
    }

    public static void popUp(this GameObject obj, float from, float to, float time)
    {
        obj.SetActive(true);
        obj.SetScale(from);
        iTween.ScaleTo(obj, new Vector3(to, to, to), time);
    }

    public static void scaleTo(this GameObject obj, float x, float y, float z, float time, GameObject target = null, string onComplete = null)
    {
        iTween.ScaleTo(obj, new Vector3(x, y, z), time, target, onComplete);
    }

    public static void moveTo(this GameObject obj, GameObject from, GameObject to, float time, GameObject target = null, string onComplete = null)
    {
        obj.SetPosition(from);
        iTween.MoveTo(obj, new[] { to.GetPosition() }, time, iTween.EaseType.linear, false, target, onComplete);
    }

    // Along the path from, through, to.
    public static void moveTo(this GameObject obj, GameObject from, GameObject through, GameObject to, float time, GameObject target, string onComplete)
    {
        obj.SetPosition(from);
        iTween.MoveTo(obj, new[] { through.GetPosition(), to.GetPosition() }, time, iTween.EaseType.linear, false, target, onComplete);
    }

    public static void moveToEffect(this GameObject obj, GameObject from, GameObject to, iTween.EaseType ease, float time,
        GameObject target = null, string onComplete = null, object param = null)
    {
        obj.SetPosition(from);
        iTween.MoveTo(obj, new[] { to.GetPosition() }, time, ease, false, target, onComplete, param);
    }

    public static void FadeTo(this GameObject obj, float from, float to, float time)
    {
        obj.setAlpha(from);
        iTween.FadeTo(obj, to, time);
    }

    // Sends each value from..to to the target's onUpdate method, then calls its onComplete method.
    public static void ValueUpdate(this GameObject obj, float from, float to, float time, GameObject target, string onUpdate, string onComplete = null)
    {
        iTween.ValueTo(obj, from, to, time, target, onUpdate, onComplete);
    }

    // Shows the hand moving from one object to the other, again and again until HideHand.
    public static void arrowhandAnim(this GameObject hand, GameObject from, GameObject to, float time = 1)
    {
        hand.SetActive(true);
        hand.SetPosition(from);
        iTween.MoveTo(hand, new[] { to.GetPosition() }, time, iTween.EaseType.linear, true);
    }

    public static void arrowhandAnim(this GameObject obj, GameObject hand, GameObject from, GameObject to, float time)
    {
        hand.arrowhandAnim(from, to, time);
    }

    public static void HideHand(this GameObject hand)
    {
        iTween.Stop(hand);
        hand.SetActive(false);
    }

    // Hides the house ad and puts it back at the middle of its parent.
    public static void HAdHideAndSetDefaultPos(this GameObject hAd)
    {
        hAd.SetActive(false);
        hAd.transform.localPosition = Vector3.zero;
    }

    // The number of children.
    public static int Length(this GameObject obj)
    {
        return obj.transform.childCount;
    }

    public static void getObjectsFromGroup(this GameObject[] objs, GameObject parent)
    {
        for (int i = 0; i < objs.Length; i++)
            objs[i] = parent.transform.GetChild(i).gameObject;
    }

    // Whether the name is a whole number.
    public static bool NameCheck(this GameObject obj)
    {
        int n;
        return int.TryParse(obj.name, out n);
    }

    public static void ShuffleArray(this int[] ary)
    {
        for (int i = ary.Length - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int tmp = ary[i];
            ary[i] = ary[j];
            ary[j] = tmp;
        }
    }
}
