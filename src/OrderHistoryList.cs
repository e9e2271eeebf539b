/*
 * Holds one order-history row: the customer's first name and email, the order total, the
 * completion time, the status text and its id, and the order and user ids. Each property only
 * reads or writes its backing field, with no checks or conversion.
 */
using System;
using System.Data.Linq;
using eStore.Business;
using mojoPortal.Business.WebHelpers;


namespace eStore.UI
{
    public class OrderHistoryList
    {
        private string _customerFirstName;
        private string _customerEmail;
        /// <summary>
        /// The nullable fields (_orderTotal, _completed, _statusGuid) hold null when the value was
        /// never set, so callers must test HasValue before using them.
        /// </summary>
        private decimal? _orderTotal;
        private DateTime? _completed;
        private string _status;
        private Guid? _statusGuid;
        /// <summary>
        /// The two non-nullable ids hold Guid.Empty until they are assigned.
        /// </summary>
        private Guid _orderGuid;
        private Guid _userGuid;

        public string CustomerFirstName
        {
            get { return _customerFirstName; }
            set { _customerFirstName = value; }
        }

        public string CustomerEmail
        {
            get { return _customerEmail; }
            set { _customerEmail = value; }
        }

        public decimal? OrderTotal
        {
            get { return _orderTotal; }
            set { _orderTotal = value; }

        }

        public DateTime? Completed
        {
            get { return _completed; }
            set { _completed = value; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public Guid? StatusGuid
        {
            get { return _statusGuid; }
            set { _statusGuid = value; }
        }

        public Guid OrderGuid
        {
            get { return _orderGuid; }
            set { _orderGuid = value; }
        }

        public Guid UserGuid
        {
            get { return _userGuid; }
            set { _userGuid = value; }
        }
    }
}
