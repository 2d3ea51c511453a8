/*
 * Empty base for models, giving them Livet's property-change notification.
 */
using Livet;

namespace FaxJournalReport.Models
{
    public class Model : NotificationObject
    {
    }
}
