/*
 * Builds boolean filters over AuditEvent records. Each Event*Specification reads one field of the
 * event and hands it to an IComparison supplied at construction. That comparison is one of the
 * string tests (equal, not equal, starts with, ends with, contains, not contains) or an inclusive
 * DateTime range. And/Or specifications, reached through the extension methods, join two
 * specifications into a tree that is evaluated per event from the root down.
 * EventDefaultSpecification and DefaultNoComparison return fixed answers, so they can serve as
 * neutral seeds or placeholders when such trees are built.
 */
using System;
using System.Linq;

using ParserInterfaces;

namespace FilterSpecification
{
    public class EventComponentSpecification : ISpecification<AuditEvent>
    {
        /// <summary>
        /// Rule applied to the event's Component; it is set only by the constructor and kept for
        /// the object's lifetime.
        /// </summary>
        IComparison<string> comparator = null;

        public EventComponentSpecification(IComparison<string> comparatorType)
        {
            comparator = comparatorType;
        }

        /// <summary>
        /// The answer is exactly what the comparator returns for entity.Component; entity is
        /// dereferenced directly, so a null event throws NullReferenceException.
        /// </summary>
        public bool Satisfied(AuditEvent entity)
        {
            return comparator.Satisfied(entity.Component);
        }

    }//EventComponentSpecification

    public class EventObjectNameSpecification : ISpecification<AuditEvent>
    {
        IComparison<string> comparator = null;

        public EventObjectNameSpecification(IComparison<string> comparatorType)
        {
            comparator = comparatorType;
        }

        public bool Satisfied(AuditEvent entity)
        {
            // Same pattern as the Component specification, applied to ObjectName; a null
            // ObjectName reaches the comparator, and each string comparison decides itself what
            // null means.
            return comparator.Satisfied(entity.ObjectName);
        }

    }//EventObjectNameSpecification

    public class EventObjectTypeSpecification : ISpecification<AuditEvent>
    {
        IComparison<string> comparator = null;

        public EventObjectTypeSpecification(IComparison<string> comparatorType)
        {
            comparator = comparatorType;
        }

        public bool Satisfied(AuditEvent entity)
        {
            // Delegates the ObjectType value to the stored comparator unchanged.
            return comparator.Satisfied(entity.ObjectType);
        }

    }//EventObjectTypeSpecification

    public class EventWhoSpecification : ISpecification<AuditEvent>
    {
        IComparison<string> comparator = null;

        public EventWhoSpecification(IComparison<string> comparatorType)
        {
            comparator = comparatorType;
        }

        public bool Satisfied(AuditEvent entity)
        {
            // Delegates the Who value to the stored comparator unchanged.
            return comparator.Satisfied(entity.Who);
        }

    }//EventWhoSpecification

    public class EventWhenSpecification : ISpecification<AuditEvent>
    {
        /// <summary>
        /// Typed for DateTime rather than string because When is a DateTime, so it pairs with
        /// BetweenComparison or DefaultNoComparison.
        /// </summary>
        IComparison<DateTime> comparator = null;

        public EventWhenSpecification(IComparison<DateTime> comparatorType)
        {
            comparator = comparatorType;
        }

        public bool Satisfied(AuditEvent entity)
        {
            // DateTime is a value type, so the comparator never sees null here, unlike the string
            // fields.
            return comparator.Satisfied(entity.When);
        }

    }//EventWhenSpecification

    public class EventOperationSpecification : ISpecification<AuditEvent>
    {
        IComparison<string> comparator = null;

        public EventOperationSpecification(IComparison<string> comparatorType)
        {
            comparator = comparatorType;
        }

        public bool Satisfied(AuditEvent entity)
        {
            // Delegates the Operation value to the stored comparator unchanged.
            return comparator.Satisfied(entity.Operation);
        }

    }//EventOperationSpecification

    public class EventWhatSpecification : ISpecification<AuditEvent>
    {
        IComparison<string> comparator = null;

        public EventWhatSpecification(IComparison<string> comparatorType)
        {
            comparator = comparatorType;
        }

        public bool Satisfied(AuditEvent entity)
        {
            // Delegates the What value to the stored comparator unchanged.
            return comparator.Satisfied(entity.What);
        }

    }//EventWhatSpecification

    public class EventWhereSpecification : ISpecification<AuditEvent>
    {
        IComparison<string> comparator = null;

        public EventWhereSpecification(IComparison<string> comparatorType)
        {
            comparator = comparatorType;
        }

        public bool Satisfied(AuditEvent entity)
        {
            // Delegates the Where value to the stored comparator unchanged.
            return comparator.Satisfied(entity.Where);
        }

    }//EventWhereSpecification


    public class EventSeveritySpecification : ISpecification<AuditEvent>
    {
        IComparison<string> comparator = null;

        public EventSeveritySpecification(IComparison<string> comparatorType)
        {
            comparator = comparatorType;
        }

        public bool Satisfied(AuditEvent entity)
        {
            // Severity is compared as a string, so ordering such as "at least" is not available,
            // only text matches.
            return comparator.Satisfied(entity.Severity);
        }

    }//EventSeveritySpecification

    public class EventServerNameSpecification : ISpecification<AuditEvent>
    {
        IComparison<string> comparator = null;

        public EventServerNameSpecification(IComparison<string> comparatorType)
        {
            comparator = comparatorType;
        }

        public bool Satisfied(AuditEvent entity)
        {
            // Delegates the ServerName value to the stored comparator unchanged.
            return comparator.Satisfied(entity.ServerName);
        }

    }//EventServerNameSpecification

    public class EventFromSpecification : ISpecification<AuditEvent>
    {
        IComparison<string> comparator = null;

        public EventFromSpecification(IComparison<string> comparatorType)
        {
            comparator = comparatorType;
        }

        public bool Satisfied(AuditEvent entity)
        {
            // Delegates the From value to the stored comparator unchanged.
            return comparator.Satisfied(entity.From);
        }

    }//EventFromSpecification

    public class EventDefaultSpecification : ISpecification<AuditEvent>
    {
        //Just Return a value
        private bool satisfied = false;
        /// <summary>
        /// true is the neutral value for And (true &amp;&amp; x equals x) and false for Or (false
        /// || x equals x), so a filter can start from this and have conditions appended in a loop.
        /// </summary>
        public EventDefaultSpecification(bool forAND = true)
        {
            satisfied = forAND;
        }

        public bool Satisfied(AuditEvent entity)
        {
            // The entity is never read, so this also returns the fixed value for a null event.
            return satisfied;
        }
    }//EventDefaultSpecification


    public class AndSpecification<T> : ISpecification<T>
    {
        ISpecification<T> specA = null;
        ISpecification<T> specB = null;

        public AndSpecification(ISpecification<T> spec1, ISpecification<T> spec2)
        {
            specA = spec1;
            specB = spec2;
        }

        /// <summary>
        /// &amp;&amp; short-circuits: when specA returns false, specB is not evaluated, so side
        /// effects or exceptions in specB only happen for events that pass specA.
        /// </summary>
        public bool Satisfied(T entity)
        {
            return specA.Satisfied(entity) && specB.Satisfied(entity);
        }
    }

    public class OrSpecification<T> : ISpecification<T>
    {
        ISpecification<T> specA = null;
        ISpecification<T> specB = null;

        public OrSpecification(ISpecification<T> spec1, ISpecification<T> spec2)
        {
            specA = spec1;
            specB = spec2;
        }

        public bool Satisfied(T entity)
        {
            // || short-circuits: when specA returns true, specB is skipped.
            return specA.Satisfied(entity) || specB.Satisfied(entity);
        }
    }

    public static class SpecificationExtensions
    {
        /// <summary>
        /// Calls chain left to right, so a.And(b).Or(c) builds Or(And(a, b), c); grouping comes
        /// from call order, not from any operator precedence.
        /// </summary>
        public static ISpecification<T> And<T>(this ISpecification<T> specA, ISpecification<T> specB)
        {
            return new AndSpecification<T>(specA, specB);
        }

        public static ISpecification<T> Or<T>(this ISpecification<T> specA, ISpecification<T> specB)
        {
            return new OrSpecification<T>(specA, specB);
        }

    }//SpecificationExtensions


    public class EqualComparison : IComparison<string>
    {
        string compareWith = null;

        public EqualComparison(string compareWithValue)
        {
            compareWith = compareWithValue;
        }

        public bool Satisfied(string source)
        {
            // A missing value never counts as equal, even when compareWith is also null.
            if (source == null)
            {
                return false;
            }
            else
            {
                // string.Equals(string) is ordinal and case-sensitive, so "Admin" does not match
                // "admin".
                return source.Equals(compareWith);
            } //if-else
        }
    }//EqualComparison

    #region New Comparison added
    public class NotEqualComparison : IComparison<string>
    {
        string compareWith = null;

        public NotEqualComparison(string compareWithValue)
        {
            compareWith = compareWithValue;
        }

        public bool Satisfied(string source)
        {
            // Returns true for null, the opposite of EqualComparison, so the two give opposite
            // answers for every input.
            if (source == null)
            {
                return true;
            }
            else
            {
                return (!source.Equals(compareWith));
            } //if-else
        }
    }//NotEqualComparison

    public class StartWithComparison : IComparison<string>
    {
        string compareWith = null;

        public StartWithComparison(string compareWithValue)
        {
            compareWith = compareWithValue;
        }

        public bool Satisfied(string source)
        {
            if (source == null)
            {
                return false;
            }
            else
            {
                // StartsWith(string) uses the current culture; an empty compareWith matches any
                // non-null source, and a null compareWith makes the call throw
                // ArgumentNullException.
                return (source.StartsWith(compareWith));
            } //if-else
        }
    }//StartWithComparison

    public class EndWithComparison : IComparison<string>
    {
        string compareWith = null;

        public EndWithComparison(string compareWithValue)
        {
            compareWith = compareWithValue;
        }

        public bool Satisfied(string source)
        {
            if (source == null)
            {
                return false;
            }
            else
            {
                // Culture-sensitive like StartsWith; for example, "audit.log" ends with ".log" and
                // yields true.
                return (source.EndsWith(compareWith));
            } //if-else
        }
    }//EndWithComparison

    public class ContainsComparison : IComparison<string>
    {
        string compareWith = null;

        public ContainsComparison(string compareWithValue)
        {
            compareWith = compareWithValue;
        }

        public bool Satisfied(string source)
        {
            if (source == null)
            {
                return false;
            }
            else
            {
                // string.Contains is ordinal and case-sensitive; an empty compareWith matches
                // every non-null source.
                return (source.Contains(compareWith));
            } //if-else
        }
    }//ContainsComparison

    public class NotContainsComparison : IComparison<string>
    {
        string compareWith = null;

        public NotContainsComparison(string compareWithValue)
        {
            compareWith = compareWithValue;
        }

        public bool Satisfied(string source)
        {
            if (source == null)
            {
                // A null source contains nothing, so it passes the "not contains" test; this
                // mirrors ContainsComparison returning false.
                return true;
            }
            else
            {
                return (!source.Contains(compareWith));
            } //if-else
        }
    }//NotContainsComparison


    #region Date & Time Comparison

    public class BetweenComparison : IComparison<DateTime>
    {
        DateTime start;
        DateTime end;

        public BetweenComparison(DateTime startValue, DateTime endValue)
        {
            start = startValue;
            end = endValue;
        }

        public bool Satisfied(DateTime source)
        {
            // Both bounds are inclusive: with start 09:00 and end 17:00, 17:00 passes and 17:00:01
            // fails; if start is later than end, nothing passes.
            if (source >= start && source <= end)
                return true;
            else
                return false;
        }
    }//BetweenComparison

    
    #endregion

    #endregion //New Comparison added


#region Default Comparison

    /// <summary>
    /// Implements both interfaces so a single instance can be passed to string-based and
    /// DateTime-based specifications alike, meaning "no condition on this field".
    /// </summary>
    public class DefaultNoComparison : IComparison<string>,IComparison<DateTime>
    {

        public bool Satisfied(string source)
        {
            // Accepts every value, null included.
            return true;

        }

        public bool Satisfied(DateTime source)
        {
            return true;

        }
    }

#endregion



}//namespace FilterSpecification
