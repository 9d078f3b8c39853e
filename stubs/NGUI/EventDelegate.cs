// Stand-in for NGUI's EventDelegate: calls a named method (private too) of a target with its parameters' objects.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate {
	public class Parameter {
		public object obj;
		public Type expectedType = typeof(void);
	}

	public MonoBehaviour target;
	public string methodName;
	public Parameter[] parameters;
	MethodInfo method;

	public EventDelegate(MonoBehaviour target, string methodName){
		this.target = target;
		this.methodName = methodName;
		for(Type t = target.GetType(); t != null && method == null; t = t.BaseType)
			foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if(m.Name == methodName){
					method = m;
					break;
				}
		// A missing method throws at construction here, while NGUI only logs an error and the
		// delegate does nothing when executed.
		if(method == null)
			throw new MissingMethodException(target.GetType().Name, methodName);
		ParameterInfo[] ps = method.GetParameters();
		parameters = new Parameter[ps.Length];
		for(int i = 0; i < ps.Length; i++)
			parameters[i] = new Parameter { expectedType = ps[i].ParameterType };
	}

	// A destroyed target is skipped, as its delegate no longer has anything to call.
	public void Execute(){
		if(target == null)
			return;
		object[] args = new object[parameters.Length];
		for(int i = 0; i < args.Length; i++)
			args[i] = parameters[i].obj;
		try {
			method.Invoke(target, args);
		} catch(TargetInvocationException e){
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}

	public static void Add(List<EventDelegate> list, EventDelegate del){
		// Duplicates are kept here, while NGUI's Add skips a delegate equal to one already in the
		// list.
		list.Add(del);
	}

	public static void Execute(List<EventDelegate> list){
		foreach(EventDelegate d in list.ToArray())
			d.Execute();
	}
}
