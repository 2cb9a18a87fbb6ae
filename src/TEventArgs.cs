/*
 * Generic EventArgs subclasses carry one to four typed values for an event. Each constructor
 * stores its arguments in public properties. Handlers read the values there, and the properties
 * can be reassigned afterwards.
 */
using System;

namespace Bamboo
{
    /// <summary>
    /// Single-value form. Param holds exactly what was passed to the constructor, including null
    /// for reference types.
    /// </summary>
    public class TEventArgs<T> : EventArgs
    {
        public T Param { get; set; }

        public TEventArgs(T param)
        {
            Param = param;
        }
    }

    /// <summary>
    /// Two-value form. Param1 and Param2 follow the constructor's argument order.
    /// </summary>
    public class TEventArgs2<T1, T2> : EventArgs
    {
        public T1 Param1 { get; set; }
        public T2 Param2 { get; set; }

        public TEventArgs2(T1 param1, T2 param2)
        {
            Param1 = param1;
            Param2 = param2;
        }
    }

    /// <summary>
    /// Same, for three values.
    /// </summary>
    public class TEventArgs3<T1, T2, T3> : EventArgs
    {
        public T1 Param1 { get; set; }
        public T2 Param2 { get; set; }
        public T3 Param3 { get; set; }

        public TEventArgs3(T1 param1, T2 param2, T3 param3)
        {
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
        }
    }

    /// <summary>
    /// Same, for four values.
    /// </summary>
    public class TEventArgs4<T1, T2, T3, T4> : EventArgs
    {
        public T1 Param1 { get; set; }
        public T2 Param2 { get; set; }
        public T3 Param3 { get; set; }
        public T4 Param4 { get; set; }

        public TEventArgs4(T1 param1, T2 param2, T3 param3, T4 param4)
        {
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
            Param4 = param4;
        }
    }
}
