/*
 * Payment request result holding a success flag, a message, per-field validation errors, and data
 * carrying a payment URL. Its field names are PascalCase, unlike the state/data/error wrappers.
 */
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class PaymentStatusModel
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
        public List<ValidationError> ValidationErrors { get; set; }

        public paymentData Data { get; set; }
    }

    public class ValidationError
    {
        public string Name { get; set; }
        public string Error { get; set; }
    }

    public class paymentData
    {
        public string PaymentURL { get; set; }
    }
}
