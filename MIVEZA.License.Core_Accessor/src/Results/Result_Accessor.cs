/*
 * Lets tests read and change a Result's status messages and call its methods through reflection.
 * Implementing IResult lets the shadow stand in where that interface is expected, while each
 * member forwards to the object held in m_privateObject. The properties are reached by invoking
 * their get_ and set_ methods by name. _statusMessages reads and writes the field directly and
 * skips any logic in those accessors.
 */
using System;
using System.Collections.Generic;

using Microsoft.VisualStudio.TestTools.UnitTesting;

using VALVINOR.TechnologyGuarding.Interfaces.Results;

namespace MIVEZA.License.Core.Results
{
    /// <summary>
    /// Accessor for class Result
    /// </summary>
    [ShadowingAttribute("MIVEZA.License.Core.Results.Result")]
    public class Result_Accessor : BaseShadow, IResult
    {
        protected static PrivateType m_privateType;

        static Result_Accessor()
        {
            // The type is bound by name strings once, in the static constructor, before any member
            // runs.
            m_privateType = new PrivateType("MIVEZA.License.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=null", "MIVEZA.License.Core.Results.Result");
        }

        public Result_Accessor(PrivateObject privateObject) : base(privateObject)
        {
        }

        public static PrivateType ShadowedType
        {
            get { return m_privateType; }
        }

        public static Result_Accessor AttachShadow(object target)
        {
            return new Result_Accessor(new PrivateObject(target, m_privateType));
        }

        [ShadowingAttribute("HasError")]
        public bool HasError
        {
            [ShadowingAttribute("get_HasError@0")]
            get
            {
                Type[] parameterTypes = new Type[0];
                object[] args = new object[0];
                // HasError has only a getter here. The returned bool is unboxed, so a null return
                // would throw.
                return (bool)m_privateObject.Invoke("get_HasError", parameterTypes, args);
            }
        }

        [ShadowingAttribute("StatusMessages")]
        public List<IStatusMessage> StatusMessages
        {
            [ShadowingAttribute("get_StatusMessages@0")]
            get
            {
                Type[] parameterTypes = new Type[0];
                object[] args = new object[0];
                return (List<IStatusMessage>)m_privateObject.Invoke("get_StatusMessages", parameterTypes, args);
            }
            [ShadowingAttribute("set_StatusMessages@1")]
            set
            {
                // Invokes set_StatusMessages with one List<IStatusMessage> argument. A null value
                // is forwarded as is.
                Type[] parameterTypes = new Type[] { typeof(List<IStatusMessage>) };
                object[] args = new object[] { value };
                m_privateObject.Invoke("set_StatusMessages", parameterTypes, args);
            }
        }

        [ShadowingAttribute("AddResult@1")]
        public virtual void AddResult(IResult otherResult)
        {
            // The parameter type is given as IResult, so the target overload taking IResult is
            // selected whatever the argument's concrete type is.
            Type[] parameterTypes = new Type[] { typeof(IResult) };
            object[] args = new object[] { otherResult };
            m_privateObject.Invoke("AddResult", parameterTypes, args);
        }

        [ShadowingAttribute("WriteMessagesToCommandLine@0")]
        public void WriteMessagesToCommandLine()
        {
            Type[] parameterTypes = new Type[0];
            object[] args = new object[0];
            m_privateObject.Invoke("WriteMessagesToCommandLine", parameterTypes, args);
        }

        [ShadowingAttribute("_statusMessages")]
        public List<IStatusMessage> _statusMessages
        {
            // Direct field access, so reading or replacing the list here does not go through
            // StatusMessages.
            get { return (List<IStatusMessage>)m_privateObject.GetField("_statusMessages"); }
            set { m_privateObject.SetField("_statusMessages", value); }
        }
    }
}
