namespace FrameworkWebApi.Utilities.TypesSafe
{
    public abstract class TypeSafeEnum
    {
        protected TypeSafeEnum(int value, string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
