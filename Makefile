# Builds the stand-in for TestEngine.dll and the program, runs the tests, starts the program.
export LD_LIBRARY_PATH := $(CURDIR)/stubs:$(LD_LIBRARY_PATH)

build: stubs/libTestEngine.so
	dotnet build src

stubs/libTestEngine.so: stubs/TestEngine.c
	gcc -shared -fPIC -o $@ $<

test: stubs/libTestEngine.so
	dotnet build tests
	xvfb-run -a -e /dev/stderr dotnet test tests --no-build

run: build
	mono src/bin/Debug/net48/BluetoothChipTest.exe

.PHONY: build test run
