// Stand-in for Easy Touch Controls (global namespace): ETCInput, ETCJoystick, ETCButton and their ETCAxis.
// Controls register by their GameObject's name when they wake. The joystick's axes move and turn the object tagged
// Player (axis value times speed, per second); `call <joystick> SetAxis x,y` sets the axis values as a touch would.
using System.Collections.Generic;
using UnityEngine;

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
