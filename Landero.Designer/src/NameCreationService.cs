namespace Landero.Designer
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;

    /// <summary>
    /// Names a component the surface makes from a tool as a script names its parts: the type's name and the first
    /// number no component of the design has yet (ボタン2 beside ボタン1).
    /// </summary>
    public class NameCreationService : INameCreationService
    {
        public string CreateName(IContainer container, Type dataType)
        {
            int number = 1;
            while (container.Components[dataType.Name + number] != null)
            {
                number++;
            }
            return dataType.Name + number;
        }

        public bool IsValidName(string name)
        {
            return !string.IsNullOrEmpty(name);
        }

        public void ValidateName(string name)
        {
            if (!this.IsValidName(name))
            {
                throw new ArgumentException(name);
            }
        }
    }
}
