using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one world: the tests play it one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays a scene through the example's host, with its commands, as a person at the console would.</summary>
public abstract class Play
{
    Host host;

    protected void Start(string scene, params string[] lines)
    {
        host = new Host(scene);
        Run(lines);
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
            host.Run(line);
    }

    protected static string[] Times(int n, string line) => Enumerable.Repeat(line, n).ToArray();

    protected static GameObject O(string name) => Host.Object(name);

    protected static T C<T>(string name) => O(name).GetComponent<T>();

    protected static object Given(string name, string parameter) =>
        C<Animator>(name).Given.TryGetValue(parameter, out object value) ? value : null;

    protected static string Text(string name) => C<UnityEngine.UI.Text>(name).text;

    protected static Vector3 Place(string name) => O(name).transform.position;
}
