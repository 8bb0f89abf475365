/*
 * Stand-in for the HealthVault SDK, which NuGet does not serve and whose service no longer runs:
 * only the members that the kiosk calls. NewItem posts the item as XML to the health service URL
 * (served here by stubs/HealthService) under the record id.
 */
using System;
using System.Net;
using System.Xml.Linq;
using Microsoft.Health.ItemTypes;
using Microsoft.Health.Web;

namespace Microsoft.Health.Web
{
    public class OfflineWebApplicationConnection
    {
        public Guid ApplicationId { get; private set; }
        public string HealthServiceUrl { get; private set; }
        public Guid OfflinePersonId { get; private set; }

        public OfflineWebApplicationConnection(Guid applicationId, string healthServiceUrl, Guid offlinePersonId)
        {
            ApplicationId = applicationId;
            HealthServiceUrl = healthServiceUrl;
            OfflinePersonId = offlinePersonId;
        }

        // The service stand-in signs no one in; the ids go with each item instead.
        public void Authenticate()
        {
        }
    }
}

namespace Microsoft.Health
{
    public class HealthRecordAccessor
    {
        OfflineWebApplicationConnection connection;
        Guid recordId;

        public HealthRecordAccessor(OfflineWebApplicationConnection connection, Guid recordId)
        {
            this.connection = connection;
            this.recordId = recordId;
        }

        public void NewItem(Weight item)
        {
            XElement thing = new XElement("thing",
                new XAttribute("app-id", connection.ApplicationId),
                new XAttribute("person-id", connection.OfflinePersonId),
                new XElement("type", "weight"),
                new XElement("when", item.When.Value.ToString("o")),
                new XElement("kg", item.Value.Kilograms),
                new XElement("display", new XAttribute("units", item.Value.DisplayValue.Units),
                    new XAttribute("units-code", item.Value.DisplayValue.UnitsCode), item.Value.DisplayValue.Value),
                new XElement("note", item.CommonData.Note));
            using (WebClient client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "text/xml";
                // A refusal from the service comes back here as a WebException from UploadString,
                // where the SDK reports service errors as HealthServiceException; the item goes
                // unsigned to HealthServiceUrl/recordId, with the application and person ids
                // carried as attributes.
                client.UploadString(connection.HealthServiceUrl.TrimEnd('/') + "/" + recordId, thing.ToString());
            }
        }
    }
}

namespace Microsoft.Health.ItemTypes
{
    public class HealthServiceDateTime
    {
        public DateTime Value { get; private set; }

        public HealthServiceDateTime(DateTime value)
        {
            Value = value;
        }
    }

    public class DisplayValue
    {
        public double Value { get; private set; }
        public string Units { get; private set; }
        public string UnitsCode { get; private set; }

        public DisplayValue(double value, string units, string unitsCode)
        {
            Value = value;
            Units = units;
            UnitsCode = unitsCode;
        }
    }

    public class WeightValue
    {
        public double Kilograms { get; private set; }
        public DisplayValue DisplayValue { get; private set; }

        public WeightValue(double kilograms, DisplayValue displayValue)
        {
            Kilograms = kilograms;
            DisplayValue = displayValue;
        }
    }

    public class CommonItemData
    {
        public string Note { get; set; }
    }

    public class Weight
    {
        public HealthServiceDateTime When { get; private set; }
        public WeightValue Value { get; private set; }
        public CommonItemData CommonData { get; private set; }

        public Weight(HealthServiceDateTime when, WeightValue value)
        {
            When = when;
            Value = value;
            CommonData = new CommonItemData();
        }
    }
}
