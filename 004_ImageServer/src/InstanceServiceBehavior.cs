/*
 * A WCF service behaviour that makes every service instance through the factory it is given.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace ImageServer
{
    /// <summary>
    /// Serves both as the service behaviour and as the instance provider it installs, so one object
    /// carries the factory to every endpoint.
    /// </summary>
    public class InstanceServiceBehavior : IServiceBehavior, IInstanceProvider
    {
        private readonly Func<object> factory;

        public InstanceServiceBehavior(Func<object> factory)
        {
            this.factory = factory;
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
            {
                foreach (EndpointDispatcher endpointDispatcher in channelDispatcher.Endpoints)
                {
                    // Each endpoint of every channel dispatcher gets this object as its provider,
                    // so services on any endpoint are built by the factory.
                    endpointDispatcher.DispatchRuntime.InstanceProvider = this;
                }
            }
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        public object GetInstance(InstanceContext instanceContext)
        {
            // Each call runs the factory anew; how often WCF asks for an instance depends on the
            // service's instancing mode.
            return factory();
        }

        public object GetInstance(InstanceContext instanceContext, Message message)
        {
            return factory();
        }

        /// <summary>
        /// Nothing is released or disposed here, so whatever the factory returns is left as it is
        /// once WCF is done with it.
        /// </summary>
        public void ReleaseInstance(InstanceContext instanceContext, object instance)
        {
        }
    }
}
