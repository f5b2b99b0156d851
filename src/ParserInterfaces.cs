using System;

// Written from their callers in FilterSpecification_UniversalAudit.cs: the larger program's own
// types, which this library was cut out of.
namespace ParserInterfaces
{
    public interface ISpecification<T>
    {
        bool Satisfied(T entity);
    }//ISpecification

    public interface IComparison<T>
    {
        bool Satisfied(T source);
    }//IComparison

    public class AuditEvent
    {
        public string Component { get; set; }
        public string ObjectName { get; set; }
        public string ObjectType { get; set; }
        public string Who { get; set; }
        public DateTime When { get; set; }
        public string Operation { get; set; }
        public string What { get; set; }
        public string Where { get; set; }
        public string Severity { get; set; }
        public string ServerName { get; set; }
        public string From { get; set; }
    }//AuditEvent

}//namespace ParserInterfaces
