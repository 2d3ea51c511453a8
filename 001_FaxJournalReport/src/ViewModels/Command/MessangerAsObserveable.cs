/*
 * Lets a caller obtain a value from a function attached later. Fire calls Function once if it is
 * set and otherwise completes with no value; Wait polls every 100 ms until Function is set.
 */
using Livet.Messaging;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace FaxJournalReport.ViewModels.Command
{
    public class MessangerAsObserveable<T>
    {
        public IObservable<T> Fire()
        {
                return Observable.Return(1).Where(_ => Function != null).Select(_ => Function());
        }

        public async Task Wait()
        {
            // Unwrap makes the returned task follow the async loop itself; without it, the await
            // would end as soon as the loop started.
            await Task.Factory.StartNew(async () =>
            {
                while (Function == null)
                {
                    await Task.Delay(100);
                }
            }).Unwrap();
        }

        public Func<T> Function { get; set; }
    }
}
