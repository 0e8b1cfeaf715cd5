/*
 * Keeps a per-flow context of data and reference settings in CallContext logical data, which
 * follows async continuations. Current returns the stored instance, or a new unstored one when
 * nothing is stored. The Set methods write the instance back so that changes persist.
 */
using System.Runtime.Remoting.Messaging;

namespace FrameworkWebApi.Security
{
    public class Context : System.MarshalByRefObject
    {
        public Context()
        {
            Data = new DataContext();
            Reference = new ReferenceContext();
        }

        private const string CURRENT_CONTEXT_NAME = "__CURRENT_CONTEXT__";

        public static Context Current
        {
            get
            {
                Context context = CallContext.LogicalGetData(CURRENT_CONTEXT_NAME) as Context;
                return context ?? new Context();
            }
            set
            {
                CallContext.LogicalSetData(CURRENT_CONTEXT_NAME, value);
            }
        }

        public DataContext Data { get; private set; }
        public ReferenceContext Reference { get; private set; }

        /// <summary>
        /// Clearing removes the stored instance, so the next Current read returns a fresh default.
        /// </summary>
        public void Clear()
        {
            Context.Current = null;
        }

        public void SetData(DataContext data)
        {
            Data = data;
            Context.Current = this;
        }

        public void SetReference(ReferenceContext reference)
        {
            Reference = reference;
            Context.Current = this;
        }
    }
}
