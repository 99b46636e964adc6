/*
 * One shared instance that passes through Unity's frame delta time.
 */
using UnityEngine;

public class TimeService
{
    public static TimeService Instance { get; } = new TimeService();

    public float DeltaTime => Time.deltaTime;
}
