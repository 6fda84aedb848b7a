/*
 * Builds order payloads as dynamic JObjects, nested one inside another. GetInstrumentNode makes an
 * equity instrument. GetOrderLeg wraps that instrument with an instruction and a quantity.
 * GetOrder puts one leg into an order with a fixed session and duration. GetOCO pairs two orders
 * as child strategies. Assigning a dynamic member on a JObject adds a JSON property with that
 * name.
 */
using Newtonsoft.Json.Linq;

namespace DotNet.TD.Api
{

    public class TDOrders
    {
        public static dynamic GetInstrumentNode(string symbol)
        {
            dynamic instrument = new JObject();
            instrument.symbol = symbol;
            instrument.assetType = "EQUITY";
            return instrument;
        }

        public static dynamic GetOrderLeg(string instruction, int quantity, dynamic instrument)
        {
            dynamic orderLeg = new JObject();
            orderLeg.instruction = instruction;
            orderLeg.quantity = quantity;
            orderLeg.instrument = instrument;
            return orderLeg;
        }

        public static dynamic GetOrder(string orderType, double price, dynamic orderLeg, string strategyType)
        {
            dynamic order = new JObject();
            order.orderStrategyType = strategyType;
            order.session = "NORMAL";
            order.duration = "DAY";
            order.orderType = orderType;
            // Which price fields appear depends on the order type. For example, with STOP_LIMIT at
            // 10.5, both price and stopPrice are set to 10.5. Any other type, such as MARKET, gets
            // neither field.
            if (orderType == "LIMIT")
            {
                order.price = price;
            }
            else if (orderType == "STOP")
            {
                order.stopPrice = price;
            }
            else if (orderType == "STOP_LIMIT")
            {
                order.price = price;
                order.stopPrice = price;
            }
            // The leg collection is a one-element array, so each order built here carries exactly
            // one leg.
            order.orderLegCollection = new JArray(orderLeg);
            
            return order;
        }

        public static dynamic GetOCO(dynamic profit, dynamic stop)
        {
            dynamic orderStrategy = new JObject();
            orderStrategy.orderStrategyType = "OCO";
            // The children keep argument order, with the profit order first and the stop order
            // second.
            orderStrategy.childOrderStrategies = new JArray(profit, stop);

            return orderStrategy;
        }
    }

}
