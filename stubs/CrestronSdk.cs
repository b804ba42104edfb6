// Stand-in for the Crestron device driver SDK, the host that loads the driver: only what the driver calls.
using System;
using System.Collections.Generic;
using Crestron.DeviceDrivers.EntityModel.Data;

namespace Crestron.DeviceDrivers.EntityModel.Data
{
    public class DriverEntityValue
    {
        public DriverEntityValue(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}

namespace Crestron.DeviceDrivers.SDK.EntityModel
{
    public abstract class ReflectedAttributeDriverEntity
    {
        protected ReflectedAttributeDriverEntity(string controllerId)
        {
        }

        // The host hears each property change here.
        public event Action<string, DriverEntityValue> PropertyChanged;

        protected void NotifyPropertyChanged(string propertyId, DriverEntityValue value)
        {
            PropertyChanged?.Invoke(propertyId, value);
        }

        protected DriverEntityValue CreateValueForEntries<T>(IDictionary<string, T> entries)
        {
            return new DriverEntityValue(entries);
        }
    }
}

namespace Crestron.DeviceDrivers.SDK.EntityModel.Attributes
{
    public class EntityPropertyAttribute : Attribute
    {
        public EntityPropertyAttribute(string id)
        {
        }
    }

    public class EntityCommandAttribute : Attribute
    {
        public EntityCommandAttribute(string id)
        {
        }
    }

    public class EntityCommandMetadataAttribute : Attribute
    {
        public bool Programmable { get; set; }
    }
}
