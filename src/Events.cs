/*
 * Declares generic event-handler delegates whose second argument is a TEventArgs type with one to
 * four type parameters.
 */
using System.CodeDom;

// For eventargs and custom events.

namespace Bamboo
{
    public delegate void OnTEvent2<T1, T2>(object sender, TEventArgs2<T1, T2> e);
    public delegate void OnTEvent3<T1, T2, T3>(object sender, TEventArgs3<T1, T2, T3> e);
    public delegate void OnTEvent4<T1, T2, T3, T4>(object sender, TEventArgs4<T1, T2, T3,T4> e);
    public delegate void OnTEvent<T>(object sender, TEventArgs<T> e);
}
