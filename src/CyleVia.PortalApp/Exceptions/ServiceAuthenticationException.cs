/*
 * An exception that can carry a string payload in Content, which the parameterless constructor
 * leaves null.
 */
using System;

namespace CyleVia.PortalApp.Exceptions
{
  public class ServiceAuthenticationException : Exception
  {
    public string Content { get; }

    public ServiceAuthenticationException()
    {
    }

    public ServiceAuthenticationException(string content)
    {
      Content = content;
    }
  }
}
