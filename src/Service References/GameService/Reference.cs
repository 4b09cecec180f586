// Service reference client of GameHostService, in the form that Silverlight's Add Service Reference
// generates (ClientBase with the event-based async pattern), with the operations the game calls.
namespace Obstacleball.GameService
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Threading;

    [DataContract(Name = "ResultInfo", Namespace = "http://schemas.datacontract.org/2004/07/GameHostService")]
    public partial class ResultInfo
    {
        /// <summary>
        /// Name and Namespace on the contract above must match the service's own declaration, or
        /// the DataContractSerializer will not map the reply's elements onto these properties and
        /// they keep their defaults.
        /// </summary>
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public int Score { get; set; }
    }

    /// <summary>
    /// ConfigurationName is the key the parameterless client constructor uses to find its endpoint
    /// and binding in the client configuration; Namespace and the Action URIs below must agree with
    /// what the service expects.
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", ConfigurationName = "GameService.GameHostService")]
    public interface GameHostService
    {
        /// <summary>
        /// AsyncPattern pairs this Begin with the End below as one operation; Action is the SOAP
        /// action the service dispatches on and ReplyAction the one its answer carries.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/GameHostService/GetBestResultsBoundary", ReplyAction = "http://tempuri.org/GameHostService/GetBestResultsBoundaryResponse")]
        IAsyncResult BeginGetBestResultsBoundary(string gameName, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Must be given the IAsyncResult returned by the matching Begin call; it rethrows any
        /// fault or communication error of the exchange.
        /// </summary>
        ObservableCollection<int> EndGetBestResultsBoundary(IAsyncResult result);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/GameHostService/GetBestResultsInfo", ReplyAction = "http://tempuri.org/GameHostService/GetBestResultsInfoResponse")]
        IAsyncResult BeginGetBestResultsInfo(string gameName, AsyncCallback callback, object asyncState);
        ObservableCollection<ResultInfo> EndGetBestResultsInfo(IAsyncResult result);

        /// <summary>
        /// This parameter order is the wire order, and the client and channel methods below pass
        /// the values the same way: result, gameName, userName.
        /// </summary>
        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/GameHostService/SaveResult", ReplyAction = "http://tempuri.org/GameHostService/SaveResultResponse")]
        IAsyncResult BeginSaveResult(int result, string gameName, string userName, AsyncCallback callback, object asyncState);
        /// <summary>
        /// No return value: calling it only completes the exchange and surfaces a failure.
        /// </summary>
        void EndSaveResult(IAsyncResult result);
    }

    public partial class GetBestResultsBoundaryCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Filled from the End delegate in GetBestResultsBoundaryAsync, so index 0 holds the
        /// returned collection.
        /// </summary>
        private object[] results;

        public GetBestResultsBoundaryCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ObservableCollection<int> Result
        {
            get
            {
                // Throws instead of returning when the call failed (the error wrapped in a
                // TargetInvocationException) or was cancelled, so handlers should check Error
                // before reading Result.
                base.RaiseExceptionIfNecessary();
                return ((ObservableCollection<int>)(this.results[0]));
            }
        }
    }

    public partial class GetBestResultsInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Same layout as the boundary args: index 0 holds the list built by the End delegate in
        /// GetBestResultsInfoAsync.
        /// </summary>
        private object[] results;

        public GetBestResultsInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public ObservableCollection<ResultInfo> Result
        {
            get
            {
                base.RaiseExceptionIfNecessary();
                return ((ObservableCollection<ResultInfo>)(this.results[0]));
            }
        }
    }

    public partial class GameHostServiceClient : ClientBase<GameHostService>, GameHostService
    {
        /// <summary>
        /// Takes its endpoint from configuration through the contract's ConfigurationName; with no
        /// matching endpoint, construction throws.
        /// </summary>
        public GameHostServiceClient()
        {
        }

        public event EventHandler<GetBestResultsBoundaryCompletedEventArgs> GetBestResultsBoundaryCompleted;

        public event EventHandler<GetBestResultsInfoCompletedEventArgs> GetBestResultsInfoCompleted;

        /// <summary>
        /// Saving returns nothing, so its handlers get plain AsyncCompletedEventArgs with only
        /// Error, Cancelled and UserState.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> SaveResultCompleted;

        /// <summary>
        /// Explicit implementations keep the Begin/End pairs off the public surface; callers use
        /// the Async methods and Completed events, and these forward to the channel.
        /// </summary>
        IAsyncResult GameHostService.BeginGetBestResultsBoundary(string gameName, AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetBestResultsBoundary(gameName, callback, asyncState);
        }

        ObservableCollection<int> GameHostService.EndGetBestResultsBoundary(IAsyncResult result)
        {
            return base.Channel.EndGetBestResultsBoundary(result);
        }

        public void GetBestResultsBoundaryAsync(string gameName)
        {
            // InvokeAsync takes delegates to start the call from the packed in-values, to unpack
            // the End result into an object array and to raise the event on completion; the
            // trailing null becomes UserState. The casts to GameHostService reach the explicit
            // implementations above.
            base.InvokeAsync(
                (inValues, callback, asyncState) => ((GameHostService)(this)).BeginGetBestResultsBoundary((string)inValues[0], callback, asyncState),
                new object[] { gameName },
                result => new object[] { ((GameHostService)(this)).EndGetBestResultsBoundary(result) },
                state => OnCompleted(GetBestResultsBoundaryCompleted, (InvokeAsyncCompletedEventArgs)state,
                    e => new GetBestResultsBoundaryCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState)),
                null);
        }

        IAsyncResult GameHostService.BeginGetBestResultsInfo(string gameName, AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetBestResultsInfo(gameName, callback, asyncState);
        }

        ObservableCollection<ResultInfo> GameHostService.EndGetBestResultsInfo(IAsyncResult result)
        {
            return base.Channel.EndGetBestResultsInfo(result);
        }

        public void GetBestResultsInfoAsync(string gameName)
        {
            base.InvokeAsync(
                (inValues, callback, asyncState) => ((GameHostService)(this)).BeginGetBestResultsInfo((string)inValues[0], callback, asyncState),
                new object[] { gameName },
                result => new object[] { ((GameHostService)(this)).EndGetBestResultsInfo(result) },
                state => OnCompleted(GetBestResultsInfoCompleted, (InvokeAsyncCompletedEventArgs)state,
                    e => new GetBestResultsInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState)),
                null);
        }

        IAsyncResult GameHostService.BeginSaveResult(int result, string gameName, string userName, AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSaveResult(result, gameName, userName, callback, asyncState);
        }

        void GameHostService.EndSaveResult(IAsyncResult result)
        {
            base.Channel.EndSaveResult(result);
        }

        public void SaveResultAsync(int result, string gameName, string userName)
        {
            // The in-values array is { result, gameName, userName }, so SaveResultAsync(350, game,
            // name) reaches BeginSaveResult as (350, game, name); the index casts must follow that
            // array.
            base.InvokeAsync(
                (inValues, callback, asyncState) => ((GameHostService)(this)).BeginSaveResult((int)inValues[0], (string)inValues[1], (string)inValues[2], callback, asyncState),
                new object[] { result, gameName, userName },
                asyncResult =>
                {
                    ((GameHostService)(this)).EndSaveResult(asyncResult);
                    // With no return value the result array is null; the completion lambda below
                    // never reads Results, so nothing indexes it.
                    return null;
                },
                state => OnCompleted(SaveResultCompleted, (InvokeAsyncCompletedEventArgs)state,
                    e => new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState)),
                null);
        }

        /// <summary>Raises a completed event, on the thread that started the call, when anyone listens.</summary>
        private void OnCompleted<T>(EventHandler<T> handler, InvokeAsyncCompletedEventArgs e, Func<InvokeAsyncCompletedEventArgs, T> args) where T : EventArgs
        {
            // With no subscriber, the outcome, including any error, is dropped without a trace.
            if (handler != null)
            {
                handler(this, args(e));
            }
        }

        protected override GameHostService CreateChannel()
        {
            // ClientBase uses the returned object as Channel, so every Begin and End call above
            // runs through the nested class.
            return new GameHostServiceClientChannel(this);
        }

        /// <summary>
        /// ChannelBase sends each call by operation name with its arguments packed in an object
        /// array, so the names and array orders below must match the contract.
        /// </summary>
        private class GameHostServiceClientChannel : ChannelBase<GameHostService>, GameHostService
        {
            public GameHostServiceClientChannel(ClientBase<GameHostService> client)
                : base(client)
            {
            }

            public IAsyncResult BeginGetBestResultsBoundary(string gameName, AsyncCallback callback, object asyncState)
            {
                // The name is the operation without its Begin prefix; the single argument goes in
                // as element 0.
                return base.BeginInvoke("GetBestResultsBoundary", new object[] { gameName }, callback, asyncState);
            }

            public ObservableCollection<int> EndGetBestResultsBoundary(IAsyncResult result)
            {
                // The empty array is for out parameters, of which this operation has none; the
                // reply object is cast to the declared return type.
                return ((ObservableCollection<int>)(base.EndInvoke("GetBestResultsBoundary", new object[0], result)));
            }

            public IAsyncResult BeginGetBestResultsInfo(string gameName, AsyncCallback callback, object asyncState)
            {
                return base.BeginInvoke("GetBestResultsInfo", new object[] { gameName }, callback, asyncState);
            }

            public ObservableCollection<ResultInfo> EndGetBestResultsInfo(IAsyncResult result)
            {
                return ((ObservableCollection<ResultInfo>)(base.EndInvoke("GetBestResultsInfo", new object[0], result)));
            }

            public IAsyncResult BeginSaveResult(int result, string gameName, string userName, AsyncCallback callback, object asyncState)
            {
                // Arguments go in contract order; since gameName and userName are both strings,
                // swapping them would go unnoticed by the compiler.
                return base.BeginInvoke("SaveResult", new object[] { result, gameName, userName }, callback, asyncState);
            }

            public void EndSaveResult(IAsyncResult result)
            {
                // The reply carries nothing; the call completes the exchange so that a fault
                // reaches the caller.
                base.EndInvoke("SaveResult", new object[0], result);
            }
        }
    }
}
