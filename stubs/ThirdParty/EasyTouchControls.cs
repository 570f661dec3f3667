// Stand-in for Easy Touch Controls (global namespace): ETCInput, ETCJoystick, ETCButton and their ETCAxis.
// Controls register by their GameObject's name when they wake. The joystick's axes move and turn the object tagged
// Player (axis value times speed, per second); `call <joystick> SetAxis x,y` sets the axis values as a touch would.
// The button does the jump action: `call <button> Press` (a touch) lifts the object tagged Player at axis.speed if it
// stands on something and invokes onDown; each frame axis.gravity pulls that object down until it stands on the top of a
// non-trigger scenery collider (gravity 0 holds its height). Scenery: an object without scripts, so a monster walking
// under the jumping mech is not stood on (the stand-in has no collision pushing them apart).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ETCAxis
{
    public float speed;
    public float axisValue;
    public float gravity;
}

public abstract class ETCBase : MonoBehaviour
{
    protected virtual void Awake() { ETCInput.Register(this); }
    protected virtual void OnDestroy() { ETCInput.Unregister(this); }
}

public class ETCJoystick : ETCBase
{
    public ETCAxis axisX = new ETCAxis();
    public ETCAxis axisY = new ETCAxis();

    public void SetAxis(string xy)
    {
        string[] v = xy.Split(',');
        axisX.axisValue = Mathf.Clamp(float.Parse(v[0], System.Globalization.CultureInfo.InvariantCulture), -1, 1);
        axisY.axisValue = Mathf.Clamp(float.Parse(v[1], System.Globalization.CultureInfo.InvariantCulture), -1, 1);
    }

    private void Update()
    {
        if (axisX.axisValue == 0 && axisY.axisValue == 0) return;
        GameObject player = GameObject.FindWithTag("Player");
        if (player == null) return;
        player.transform.Rotate(Vector3.up, axisX.axisValue * axisX.speed * Time.deltaTime);
        player.transform.Translate(Vector3.forward * (axisY.axisValue * axisY.speed * Time.deltaTime));
    }
}

public class ETCButton : ETCBase
{
    public ETCAxis axis = new ETCAxis();
    public UnityEvent onDown = new UnityEvent();
    private float m_Speed;

    public void Press()
    {
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null && player.transform.position.y <= GroundY(player.transform.position)) m_Speed = axis.speed;
        onDown.Invoke();
    }

    private void Update()
    {
        GameObject player = GameObject.FindWithTag("Player");
        if (player == null) return;
        Vector3 p = player.transform.position;
        float ground = GroundY(p);
        if (axis.gravity == 0 || (p.y <= ground && m_Speed <= 0)) { m_Speed = 0; return; }
        m_Speed -= axis.gravity * Time.deltaTime;
        p.y += m_Speed * Time.deltaTime;
        if (p.y <= ground) { p.y = ground; m_Speed = 0; }
        player.transform.position = p;
    }

    // The highest top of a non-trigger scenery collider under the point (at most a little above it).
    private static float GroundY(Vector3 p)
    {
        float y = float.NegativeInfinity;
        foreach (Collider c in PlayerHost.s_Colliders)
        {
            Bounds b = c.bounds;
            if (c.Live && !c.isTrigger && c.GetComponent<MonoBehaviour>() == null && b.max.y <= p.y + 0.01f && p.x >= b.min.x && p.x <= b.max.x && p.z >= b.min.z && p.z <= b.max.z) y = System.Math.Max(y, b.max.y);
        }
        return y;
    }
}

public static class ETCInput
{
    private static readonly Dictionary<string, ETCBase> s_Controls = new Dictionary<string, ETCBase>();

    static ETCInput() { PlayerHost.Resetting += s_Controls.Clear; }

    internal static void Register(ETCBase c) { s_Controls[c.name] = c; }
    internal static void Unregister(ETCBase c) { if (s_Controls.TryGetValue(c.name, out var o) && ReferenceEquals(o, c)) s_Controls.Remove(c.name); }

    public static ETCJoystick GetControlJoystick(string ctrlName) => s_Controls.TryGetValue(ctrlName, out var c) ? c as ETCJoystick : null;
    public static ETCButton GetControlButton(string ctrlName) => s_Controls.TryGetValue(ctrlName, out var c) ? c as ETCButton : null;
}
