// Stand-in for the iTween plug-in: there is no animation here, so each tween sets its end state at once.
using System;
using System.Collections;
using UnityEngine;

public class iTween {
    public enum LoopType { loop }

    public static Hashtable Hash (params object[] args) {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void RotateTo (GameObject target, Vector3 rotation, float time) {
        target.transform.rotation = Quaternion.Euler(rotation);
    }

    // The amounts are whole turns on each axis.
    public static void RotateBy (GameObject target, Hashtable args) {
        Vector3 turns = new Vector3(Amount(args, "x"), Amount(args, "y"), Amount(args, "z"));
        target.transform.rotation *= Quaternion.Euler(turns * 360);
    }

    static float Amount (Hashtable args, string axis) => args.ContainsKey(axis) ? Convert.ToSingle(args[axis]) : 0;
}

public static class iTweenExtensions {
    // A punch ends at the scale it began with, so nothing changes.
    public static void PunchScale (this GameObject target, Vector3 amount, float time, float delay) { }
}
