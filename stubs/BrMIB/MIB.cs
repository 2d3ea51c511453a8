// Stand-in for the device maker's MIB library: the values that the program asks a device for, each
// read by SNMP from one OID.
using System.Collections.Generic;

namespace BrMIB
{
    public abstract class MIB
    {
        protected MIB(string oid)
        {
            Oid = oid;
        }

        public string Oid { get; }

        protected object GetValue(IReadOnlyDictionary<string, object> mibResults)
        {
            return mibResults != null && mibResults.TryGetValue(Oid, out var value) ? value : null;
        }
    }

    public class MIBResult<T>
    {
        public MIBResult(T data)
        {
            Data = data;
        }

        public T Data { get; }
    }

    /// <summary>
    /// hrDeviceDescr of the first device (HOST-RESOURCES-MIB).
    /// </summary>
    public class ModelNameMIB : MIB
    {
        public ModelNameMIB() : base("1.3.6.1.2.1.25.3.2.1.3.1") { }

        public MIBResult<string> GetResult(IReadOnlyDictionary<string, object> mibResults) => new MIBResult<string>(GetValue(mibResults) as string);
    }

    /// <summary>
    /// prtGeneralSerialNumber of the first printer (Printer-MIB).
    /// </summary>
    public class SerialNumberMIB : MIB
    {
        public SerialNumberMIB() : base("1.3.6.1.2.1.43.5.1.1.17.1") { }

        public MIBResult<string> GetResult(IReadOnlyDictionary<string, object> mibResults) => new MIBResult<string>(GetValue(mibResults) as string);
    }

    /// <summary>
    /// 1 when the device has a fax function, under the documentation enterprise number; null when
    /// the device did not answer it.
    /// </summary>
    public class FaxSupportMIB : MIB
    {
        public FaxSupportMIB() : base("1.3.6.1.4.1.32473.1.1.0") { }

        public MIBResult<bool?> GetResult(IReadOnlyDictionary<string, object> mibResults)
        {
            var value = GetValue(mibResults) as int?;
            return new MIBResult<bool?>(value.HasValue ? value == 1 : (bool?)null);
        }
    }
}
