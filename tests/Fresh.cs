// Runs a test body in its own load context, so that each test starts the game with fresh statics, as a new
// process of the game would.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test body runs in its own load context, so every static in the game and the test assemblies
/// starts over, as in a new process.
/// </summary>
public class Fresh : AssemblyLoadContext {
    /// <summary>
    /// Only these assemblies are loaded again per context. Everything else (the runtime, xUnit)
    /// stays shared, so Action, Assert and their exceptions mean the same types on both sides.
    /// </summary>
    static readonly string[] Own = { "Stubs", "Game", "example", "JiraServer", "Tests" };

    protected override Assembly Load(AssemblyName name) {
        // Returning null hands the name to the default context.
        return Array.IndexOf(Own, name.Name) < 0 ? null : LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
    }

    // Each body runs as a new start of the game; all of them in one working folder, where the game keeps its files.
    public static void Run(params Action[] bodies) {
        // There is one folder for all bodies of a run, so files one body saves are there for the
        // next, as between two starts of the game.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("game").FullName);
        foreach (Action body in bodies) {
            // The body's declaring type is looked up again by name inside a new context, so its
            // code sees that context's fresh statics rather than the ones the delegate was made
            // with.
            Type type = new Fresh().LoadFromAssemblyName(typeof(Fresh).Assembly.GetName()).GetType(body.Method.DeclaringType.FullName);
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            // A body with a target needs an instance: the type's shared instance from "<>9" when
            // it has one, otherwise a new one.
            object target = body.Target == null ? null : type.GetField("<>9", all)?.GetValue(null) ?? Activator.CreateInstance(type);
            try {
                type.GetMethod(body.Method.Name, all).Invoke(target, null);
            } catch (TargetInvocationException e) {
                // This rethrows the body's own exception with its stack, so the test reports the
                // failed assertion rather than a reflection wrapper.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
