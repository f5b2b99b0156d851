/*
 * Builds a few audit events, joins field filters into one specification with And and Or, and
 * prints each accepted event as date, time, user, operation and object name.
 */
using System;

using FilterSpecification;
using ParserInterfaces;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // Each event tests a different branch: an admin change, an admin read, and one guest
            // DROP on two different days.
            AuditEvent[] events =
            {
                new AuditEvent { Who = "admin", Operation = "DELETE", ObjectName = "payroll", When = new DateTime(2026, 1, 5, 9, 30, 0) },
                new AuditEvent { Who = "admin", Operation = "SELECT", ObjectName = "payroll", When = new DateTime(2026, 1, 5, 10, 0, 0) },
                new AuditEvent { Who = "guest", Operation = "DROP", ObjectName = "tmp_orders", When = new DateTime(2026, 1, 5, 11, 15, 0) },
                new AuditEvent { Who = "guest", Operation = "DROP", ObjectName = "tmp_orders", When = new DateTime(2026, 1, 6, 8, 0, 0) },
            };

            // (admin and not SELECT) or a DROP of a tmp_ object, on 5 January only.
            ISpecification<AuditEvent> filter = new EventDefaultSpecification(true)
                .And(new EventWhoSpecification(new EqualComparison("admin")))
                .And(new EventOperationSpecification(new NotEqualComparison("SELECT")))
                .Or(new EventOperationSpecification(new EqualComparison("DROP"))
                    .And(new EventObjectNameSpecification(new StartWithComparison("tmp_"))))
                .And(new EventWhenSpecification(new BetweenComparison(new DateTime(2026, 1, 5), new DateTime(2026, 1, 5, 23, 59, 59))));

            foreach (AuditEvent auditEvent in events)
            {
                // Traced in call order: the first event passes the admin branch, the second fails
                // both branches, the third passes the DROP branch, and the fourth fails the 5
                // January window, so two lines are printed.
                if (filter.Satisfied(auditEvent))
                {
                    Console.WriteLine($"{auditEvent.When:yyyy-MM-dd HH:mm} {auditEvent.Who} {auditEvent.Operation} {auditEvent.ObjectName}");
                }
            }
        }
    }//Program

}//namespace Example
