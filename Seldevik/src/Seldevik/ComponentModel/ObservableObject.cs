/*
 * Base for objects that notify listeners of property changes: the SetValue overloads store a new
 * value and raise PropertyChanged only when it differs. The property name comes from a string,
 * from a lambda's member expression, or from scanning the call stack for the property accessor
 * that called in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Seldevik.ComponentModel
{
	public abstract class ObservableObject : INotifyPropertyChanged
	{
		protected bool SetValue<T>(ref T local, T newValue, string propertyName)
		{
			// The static Equals tolerates null on either side and compares value types by value,
			// so writing an equal value raises no event and returns false.
			if (Equals(local, newValue)) return false;
			
			local = newValue;
			this.RaisePropertyChanged(propertyName);
			return true;
		}

		protected bool SetValue<T>(ref T local, T newValue, Expression<Func<T>> property)
		{
			if (Equals(local, newValue)) return false;
			
			local = newValue;
			this.RaisePropertyChanged(property);
			return true;
		}

		protected bool SetValue<T>(ref T local, T newValue)
		{
			if (Equals(local, newValue)) return false;
			
			local = newValue;
			// Works only when called from inside a property getter or setter, because the name is
			// found on the call stack.
			this.RaisePropertyChanged();
			return true;
		}

		protected void RaisePropertyChanged(string propertyName)
		{
			// Copying the handler first keeps a listener removed between the null check and the
			// call from causing a NullReferenceException.
			var handler = PropertyChanged;

			handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
		{
			this.RaisePropertyChanged(this.GetPropertyName(property));
		}

		protected void RaisePropertyChanged()
		{
			this.RaisePropertyChanged(GetName());
		}

		/// <summary>
		/// This method is used to verify whether the given property name is a valid property of this instance.
		/// </summary>
		/// <param name="propertyName">The name of the property being evaluated.</param>
		/// <exception cref="ArgumentException">When the given property name does not exist.</exception>
		[Conditional("DEBUG")]
		[DebuggerStepThrough]
		public void VerifyPropertyName(string propertyName)
		{
			// Verify that the property name matches a real,  
			// public, instance property on this object.
			if (string.IsNullOrEmpty(propertyName)) return;
			// TypeDescriptor lists the instance's public properties, so a known name returns here.
			if (TypeDescriptor.GetProperties(this)[propertyName] != null) return;
			
			string msg = "Invalid property name: " + propertyName;

			// Only throws when a subclass overrides the flag; by default it is false.
			if (this.ThrowOnInvalidPropertyName)
				throw new ArgumentException(msg);
			this.GetType().GetProperties().FirstOrDefault(x => x.Name == propertyName);
		}
		
		protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
		
		private string GetPropertyName<T>(Expression<Func<T>> property)
		{
			var lambda = (LambdaExpression)property;

			// A conversion wraps the member when the lambda's type differs from the property's,
			// for example () => (object)Count, so the operand is unwrapped.
			var memberExpression = lambda.Body is UnaryExpression ? (MemberExpression)((UnaryExpression)lambda.Body).Operand : (MemberExpression)lambda.Body;

			// Any other lambda body, such as a method call, fails the MemberExpression cast.
			return memberExpression.Member.Name;
		}

		private string GetName()
		{
			// Frames are scanned from the innermost outward; the first accessor found, for example
			// set_Title, yields "Title" after dropping its four-character prefix.
			StackFrame[] stackFrames = new StackTrace().GetFrames();
			
			foreach (StackFrame frame in stackFrames)
			{
				string methodName = frame.GetMethod().Name;
				if (!(methodName.StartsWith("get_", StringComparison.Ordinal) ||
				    methodName.StartsWith("set_", StringComparison.Ordinal))) continue;
				
				return methodName.Substring(4);
			}
			
			string stack = "";
			
			foreach (StackFrame frame in stackFrames)
				stack += "\n" + frame.GetMethod().Name + Environment.NewLine;

			// Reached when no frame is a getter or setter; the message lists every frame's method
			// name.
			throw new Exception("Unable to find property name in stack. Stack: " + stack);
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
