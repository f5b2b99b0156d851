/*
 * Checks the filter library's behavior with xUnit: each text and date comparison, the field
 * specifications, the default filters, and And/Or chaining. Test events come from a helper that
 * fills only Who and When, so every other property stays null. The Unreached filter throws when
 * evaluated, which shows that And and Or skip their right side once the left side has decided. One
 * theory sets every string property by reflection to prove each field specification reads its own
 * property.
 */
using System;

using FilterSpecification;
using ParserInterfaces;
using Xunit;

namespace FilterSpecification.Tests
{
    public class FilterTests
    {
        /// <summary>
        /// Fixed reference time that every window in these tests is built around.
        /// </summary>
        static readonly DateTime Noon = new DateTime(2026, 3, 1, 12, 0, 0);

        /// <summary>
        /// A default When is DateTime.MinValue, which falls outside every window built around Noon,
        /// so Event("admin") fails any time filter.
        /// </summary>
        static AuditEvent Event(string who = "admin", DateTime when = default)
        {
            return new AuditEvent { Who = who, When = when };
        }

        // A filter that must never be reached: evaluating it fails the test.
        class Unreached : ISpecification<AuditEvent>
        {
            public bool Satisfied(AuditEvent entity)
            {
                throw new InvalidOperationException("evaluated after the result was decided");
            }
        }//Unreached

        [Fact]
        public void EqualAndNotEqualKeepMatchingEvents()
        {
            Assert.True(new EventWhoSpecification(new EqualComparison("admin")).Satisfied(Event("admin")));
            Assert.False(new EventWhoSpecification(new EqualComparison("admin")).Satisfied(Event("guest")));
            Assert.True(new EventWhoSpecification(new NotEqualComparison("admin")).Satisfied(Event("guest")));
            Assert.False(new EventWhoSpecification(new NotEqualComparison("admin")).Satisfied(Event("admin")));
        }

        [Fact]
        public void TextComparisonsMatchPartOfTheField()
        {
            // "admin" occurs inside "db_admin_2" but at neither end, so Contains accepts it while
            // StartWith and EndWith with "admin" reject it.
            bool Passes(IComparison<string> comparison) => new EventWhoSpecification(comparison).Satisfied(Event("db_admin_2"));
            Assert.True(Passes(new StartWithComparison("db_")));
            Assert.False(Passes(new StartWithComparison("admin")));
            Assert.True(Passes(new EndWithComparison("_2")));
            Assert.False(Passes(new EndWithComparison("admin")));
            Assert.True(Passes(new ContainsComparison("admin")));
            Assert.False(Passes(new ContainsComparison("guest")));
            Assert.True(Passes(new NotContainsComparison("guest")));
            Assert.False(Passes(new NotContainsComparison("admin")));
        }

        [Fact]
        public void WhenKeepsEventsInsideTheWindow()
        {
            // The window runs one hour either side of Noon, so events two hours before or after it
            // are rejected.
            ISpecification<AuditEvent> window = new EventWhenSpecification(new BetweenComparison(Noon.AddHours(-1), Noon.AddHours(1)));
            Assert.True(window.Satisfied(Event(when: Noon)));
            Assert.False(window.Satisfied(Event(when: Noon.AddHours(2))));
            Assert.False(window.Satisfied(Event(when: Noon.AddHours(-2))));
        }

        [Fact]
        public void DefaultsLetEventsThrough()
        {
            AuditEvent auditEvent = new AuditEvent();
            // DefaultNoComparison accepts a null Who and a MinValue When alike, and an
            // EventDefaultSpecification built without an argument behaves like one built with
            // true.
            Assert.True(new EventWhoSpecification(new DefaultNoComparison()).Satisfied(auditEvent));
            Assert.True(new EventWhenSpecification(new DefaultNoComparison()).Satisfied(auditEvent));
            Assert.True(new EventDefaultSpecification().Satisfied(auditEvent));
            Assert.True(new EventDefaultSpecification(true).Satisfied(auditEvent));
            Assert.False(new EventDefaultSpecification(false).Satisfied(auditEvent));
        }

        [Fact]
        public void AndOrJoinInCallOrder()
        {
            ISpecification<AuditEvent> admin = new EventWhoSpecification(new EqualComparison("admin"));
            // Start and end are both Noon, so this window accepts that single instant and nothing
            // else.
            ISpecification<AuditEvent> atNoon = new EventWhenSpecification(new BetweenComparison(Noon, Noon));
            ISpecification<AuditEvent> guest = new EventWhoSpecification(new EqualComparison("guest"));

            // Starting an And chain with true and an Or chain with false leaves the result to the
            // filters added after it.
            ISpecification<AuditEvent> andChain = new EventDefaultSpecification(true).And(admin).And(atNoon);
            Assert.True(andChain.Satisfied(Event("admin", Noon)));
            // Event("admin") has the default When, so atNoon fails and the whole And chain fails.
            Assert.False(andChain.Satisfied(Event("admin")));

            ISpecification<AuditEvent> orChain = new EventDefaultSpecification(false).Or(admin).Or(guest);
            Assert.True(orChain.Satisfied(Event("guest")));
            Assert.False(orChain.Satisfied(Event("root")));

            // (admin and atNoon) or guest: a guest passes at any time, an admin only at noon.
            ISpecification<AuditEvent> grouped = admin.And(atNoon).Or(guest);
            Assert.True(grouped.Satisfied(Event("guest")));
            Assert.True(grouped.Satisfied(Event("admin", Noon)));
            Assert.False(grouped.Satisfied(Event("admin")));
        }

        /// <summary>
        /// Pairs each property name with a specification that accepts only "x", or only Noon for
        /// When.
        /// </summary>
        public static TheoryData<string, ISpecification<AuditEvent>> FieldSpecifications = new TheoryData<string, ISpecification<AuditEvent>>
        {
            { "Component", new EventComponentSpecification(new EqualComparison("x")) },
            { "ObjectName", new EventObjectNameSpecification(new EqualComparison("x")) },
            { "ObjectType", new EventObjectTypeSpecification(new EqualComparison("x")) },
            { "Who", new EventWhoSpecification(new EqualComparison("x")) },
            { "When", new EventWhenSpecification(new BetweenComparison(Noon, Noon)) },
            { "Operation", new EventOperationSpecification(new EqualComparison("x")) },
            { "What", new EventWhatSpecification(new EqualComparison("x")) },
            { "Where", new EventWhereSpecification(new EqualComparison("x")) },
            { "Severity", new EventSeveritySpecification(new EqualComparison("x")) },
            { "ServerName", new EventServerNameSpecification(new EqualComparison("x")) },
            { "From", new EventFromSpecification(new EqualComparison("x")) },
        };

        [Theory]
        [MemberData(nameof(FieldSpecifications))]
        public void EachFieldSpecificationReadsItsOwnProperty(string property, ISpecification<AuditEvent> specification)
        {
            AuditEvent auditEvent = new AuditEvent();
            // Every string property becomes "other" and When stays MinValue, so no specification
            // in the list can pass yet.
            foreach (var field in typeof(AuditEvent).GetProperties())
            {
                if (field.PropertyType == typeof(string))
                {
                    field.SetValue(auditEvent, "other");
                }
            }
            Assert.False(specification.Satisfied(auditEvent));

            // Only the named property gets its matching value; a specification that read any other
            // property would still see "other" or MinValue and fail the second assert.
            typeof(AuditEvent).GetProperty(property).SetValue(auditEvent, property == "When" ? Noon : "x");
            Assert.True(specification.Satisfied(auditEvent));
        }

        [Fact]
        public void NullFieldsFailPositiveAndPassNegativeComparisons()
        {
            // A null field fails the positive comparisons and passes the negated ones.
            Assert.False(new EqualComparison("a").Satisfied(null));
            Assert.False(new StartWithComparison("a").Satisfied(null));
            Assert.False(new EndWithComparison("a").Satisfied(null));
            Assert.False(new ContainsComparison("a").Satisfied(null));
            Assert.True(new NotEqualComparison("a").Satisfied(null));
            Assert.True(new NotContainsComparison("a").Satisfied(null));
        }

        [Fact]
        public void EqualIsCaseSensitive()
        {
            // "Admin" and "admin" count as different values, so Equal rejects the lowercase value
            // and NotEqual accepts it.
            Assert.False(new EqualComparison("Admin").Satisfied("admin"));
            Assert.True(new NotEqualComparison("Admin").Satisfied("admin"));
        }

        [Fact]
        public void BetweenKeepsBothEndsAndAReversedWindowKeepsNothing()
        {
            BetweenComparison window = new BetweenComparison(Noon, Noon.AddHours(1));
            Assert.True(window.Satisfied(Noon));
            Assert.True(window.Satisfied(Noon.AddHours(1)));
            // With the start after the end, even Noon, which equals the given end, is rejected.
            Assert.False(new BetweenComparison(Noon.AddHours(1), Noon).Satisfied(Noon));
        }

        [Fact]
        public void AndOrStopOnceTheFirstFilterDecides()
        {
            // False on the left of And, or true on the left of Or, decides the result, so
            // Unreached must not run; if it did, its exception would fail the test.
            Assert.False(new EventDefaultSpecification(false).And(new Unreached()).Satisfied(Event()));
            Assert.True(new EventDefaultSpecification(true).Or(new Unreached()).Satisfied(Event()));
        }
    }//FilterTests

}//namespace FilterSpecification.Tests
